/*
 * Describes the connection type values for LibEnum: a display title, 1 as the last value, and the
 * text for each known value, with "" for any other value.
 */
#region
using TelneVan.Base;
#endregion

namespace TelneVan.DbAdo {
	public class LibEConnectionType:LibEnum{
		public override string Name() {
			return "Tipo de conexión";
		}

		public override int LastEnum() {			
			return 1;
		}

		public override string ToString(int valValue) {
			eConnectionType type = (eConnectionType)valValue;
			switch(type) {
				case eConnectionType.CnOleDb: 
					return "OleDB";					
				case eConnectionType.CnSqlClient: 
					return "SqlClient";
				default : 
					return "";
			}						
		}
	}
}
