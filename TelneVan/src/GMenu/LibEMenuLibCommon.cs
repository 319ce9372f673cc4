/*
 * Describes the common menu entries for the base enum framework. It maps each eMenuLibCommon value
 * to its Spanish menu text, and it can tell whether a menu text belongs to one of these entries by
 * converting that text back to an integer.
 */
using TelneVan.Base;

namespace TelneVan.GMenu
{
   	public class LibEMenuLibCommon : TelneVan.Base.LibEnum 
   	{
      	public override string Name() 
      	{
      	   	return "Menús Comunes";
      	}

      	public override int LastEnum() 
      	{
      	   	return 2;
      	}

      	public override string ToString(int valValue)
      	{
      	   	// Cambiar en Base
			eMenuLibCommon aValor = (eMenuLibCommon) valValue;
    		// Proibido cambiar los valores constantes de los enum, por favor, lo agradecería.
    		switch (aValor)
    		{
                case eMenuLibCommon.MenuG: return "G";
                case eMenuLibCommon.MenuUsuario: return "Usuario";
                case eMenuLibCommon.MenuRespaldo: return "Respaldo";
    	   		default : return "" ;
    	   	}
    	}
        public static string ToString(eMenuLibCommon valMenuLibCommon)
        {
            return new LibEMenuLibCommon().ToString((int)valMenuLibCommon);
        }
        /// <summary>
        /// Converts the text with the base class's ToInt. It returns true whenever that integer is
        /// at least MenuG's value, so the result depends on where MenuG falls among the enum's
        /// values.
        /// </summary>
        public static bool IsLibCommonMenuParent(string valMenuText)
        {
            bool aIsParent = false;
            int aOption = (new LibEMenuLibCommon()).ToInt(valMenuText);

            if(aOption >= (int) eMenuLibCommon.MenuG)
            {
                aIsParent = true;
            }
            return aIsParent;
        }
    }
}
