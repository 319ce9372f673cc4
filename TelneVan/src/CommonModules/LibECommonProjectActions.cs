/*
 * Maps the numeric values of eCommonProjectActions to Spanish display labels for the LibEnum
 * machinery. The overrides give the enum's display name, its last value and the label for an
 * integer. The static overload lets typed callers pass the enum directly by creating a throwaway
 * instance and delegating to the integer version.
 */
using TelneVan.Base ;

namespace TelneVan.CommonModules 
{
	public class LibECommonProjectActions : LibEnum 
	{

		public override string Name() 
		{
			return("Acción de Proyecto Común");
		}
		
		public override int LastEnum() 
		{
			return (int) eCommonProjectActions.PaExportar ;
		}

		// HACK: El enum que llega a este tipo de funciones es un número no un enum.
		public override string ToString(int valValue) 
		{
			// Any integer is accepted. A value that matches no case falls to the default and
			// yields an empty string rather than an exception.
			eCommonProjectActions valueOfEnum = (eCommonProjectActions) valValue ;
			switch(valueOfEnum) 
			{
				case eCommonProjectActions.PaConsultar	: return("Consultar");
				case eCommonProjectActions.PaInsertar		: return("Insertar");
				case eCommonProjectActions.PaModificar		: return("Modificar");
				case eCommonProjectActions.PaEliminar		: return("Eliminar");
				case eCommonProjectActions.PaImprimir		: return("Imprimir");
				case eCommonProjectActions.PaActivar		: return("Activar");
				case eCommonProjectActions.PaDesactivar	: return("Desactivar");
				case eCommonProjectActions.PaAbrir			: return("Abrir");
				case eCommonProjectActions.PaCerrar			: return("Cerrar");
				case eCommonProjectActions.PaGenerar		: return("Generar");
				case eCommonProjectActions.PaImportar		: return("Importar");
				case eCommonProjectActions.PaRespaldar		: return("Respaldar");
				case eCommonProjectActions.PaRestaurar		: return("Restaurar");
				case eCommonProjectActions.PaExportar		: return("Exportar");

				default									: return("");
			}
		}

		/// <summary>
		/// Casting to int and calling the instance override keeps one switch as the only place
		/// where labels are defined.
		/// </summary>
		public static string ToString(eCommonProjectActions valValue) 
		{
			string retResult;
			LibECommonProjectActions instance = new LibECommonProjectActions();
			retResult = instance.ToString((int)valValue);
			return retResult;
		}

	}

}
