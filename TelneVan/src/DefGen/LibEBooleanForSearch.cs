/*
 * Describes the three-way boolean search filter for the base enum framework. It maps each value to
 * a Spanish label and to a database value ("S", "N" or empty).
 */
using TelneVan.Base;

namespace TelneVan.DefGen
{
   	public class LibEBooleanForSearch : TelneVan.Base.LibEnum
   	{
      	public override string Name() 
      	{
      	   	return "Valor Booleano para Búsqueda";
      	}

      	public override int LastEnum() 
      	{
      	   	return 1;
      	}

      	public override string ToString(int valValue)
      	{
      	    // Cambiar en Base
			eBooleanForSearch aValor = (eBooleanForSearch) valValue;
            // Proibido cambiar los valores constantes de los enum, por favor, lo agradecería.
            switch (aValor)
            {
                case eBooleanForSearch.All: return "Todo(as)";
                case eBooleanForSearch.OnlyTrue: return "Verdadero";
                case eBooleanForSearch.OnlyFalse: return "Falso";
                default: return "" ;
            }
        }
      	/// <summary>
      	/// OnlyTrue maps to "S" and OnlyFalse to "N". All, and any other integer, map to an empty
      	/// string.
      	/// </summary>
      	public override string ToDBValue(int valValue)
      	{
	         string aDBValue = "";
	         if(valValue == (int)eBooleanForSearch.OnlyTrue)
	         {
	            aDBValue = "S";
	         }
	         else if(valValue == (int)eBooleanForSearch.OnlyFalse)
	         {
	            aDBValue = "N";
	         }
	         return aDBValue;
      	}
    }
}
