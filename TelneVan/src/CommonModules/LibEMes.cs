/*
 * Supplies Spanish month names for eMes through the LibEnum overrides, with FirstEnum at Enero and
 * LastEnum at Diciembre bounding the range. A static ToString builds an instance and forwards to
 * the integer override.
 */
using TelneVan.Base;

namespace TelneVan.CommonModules
{
	public class LibEMes : LibEnum
	{
		#region Funciones Virtuales de LibEnum

		public override string Name()
		{
			return ("Mes");
		}

		public override string ToString(int enumValue)
		{
			// Integers that match no named month hit the default branch and return an empty
			// string.
			eMes tmpValue = (eMes) enumValue;
			switch (tmpValue)
			{
				case eMes.Enero: return("Enero");
				case eMes.Febrero: return("Febrero");
				case eMes.Marzo: return("Marzo");
				case eMes.Abril: return("Abril");
				case eMes.Mayo: return("Mayo");
				case eMes.Junio: return("Junio");
				case eMes.Julio: return("Julio");
				case eMes.Agosto: return("Agosto");
				case eMes.Septiembre: return("Septiembre");
				case eMes.Octubre: return("Octubre");
				case eMes.Noviembre: return("Noviembre");
				case eMes.Diciembre: return("Diciembre");
				default : return("");
			}
		}

		public override int LastEnum()
		{
			return (int) eMes.Diciembre;
		}
		#endregion // Funciones Virtuales de LibEnum

		#region Funciones Publicas

		public static string ToString(eMes Mes)
		{
			LibEMes instance = new LibEMes();
			return instance.ToString((int) Mes);
		}
		#endregion //Funciones Publicas

		#region Funciones Protegidas
		public override int FirstEnum()
		{
			return (int) eMes.Enero;
		}
		#endregion // Funciones Protegidas
	}
}
