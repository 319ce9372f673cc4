#region Using directives

using TelneVan.Base;

#endregion

namespace TelneVan.DbAdo {
	
	/// <summary>
	/// Describes the database type values for LibEnum: a display title, 2 as the last value, and
	/// text for the three known cases, with "" for any other value.
	/// </summary>
	public class LibEDataBaseType : LibEnum {

		public override string Name() {
			return "Tipo de Base de Datos";
		}

		public override int LastEnum() {			
			return 2;
		}

		public override string ToString(int valValue) {
			eDataBaseType type = (eDataBaseType)valValue;
			switch( type ) {
				case eDataBaseType.NotAssigned :					
					return "No ha sido asignada";
				case eDataBaseType.DbAccess :					
					return "MS Access";
				case eDataBaseType.DbSqlServer :					
					return "Sql server /MSDE";
				default:					
					return "";
			}						
		}
	}
}
