/*
 * Labels the two eUserStatus values, Activo and Inactivo, for LibEnum. LastEnum reports
 * UsrInactivo, and any other integer maps to an empty string.
 */
using TelneVan.Base ;

namespace TelneVan.CommonModules
{
	public class LibEUserStatus : LibEnum
	{
		public override string Name()
		{
			return ("Status del Usuario") ;
		}
		
		public override int LastEnum()
		{
			return (int) eUserStatus.UsrInactivo ;
		}

		public override string ToString(int valValue)
		{
			eUserStatus valueOfEnum = (eUserStatus)valValue;
			switch (valueOfEnum)
			{
				case eUserStatus.UsrActivo		: return("Activo");
				case eUserStatus.UsrInactivo	: return("Inactivo");
				default								: return("");
			}
		}
	}
}
