/*
 * Gives the base enum framework the Spanish display names for the eAccionSR record actions. Name
 * supplies the caption and LastEnum the last value. ToString(int) casts the integer to eAccionSR
 * and switches on it to pick a label, and the static overload wraps that for callers holding the
 * enum value itself.
 */
using TelneVan.Base;
namespace TelneVan.DefGen
{
    public class LibEAccionSR : TelneVan.Base.LibEnum
    {
        public override string Name()
        {
            return "Acción Sobre Record";
        }
        public override int LastEnum()
        {
            // Reported to the base class as the last enum value. The switch below matches by
            // member name, so the members' numeric values are not visible in this file.
            return 52;
        }

        /// <summary>
        /// The cast has no range check. Any integer that matches no case below falls through to the
        /// default and yields an empty string.
        /// </summary>
        public override string ToString(int valValue)
        {
            // Cambiar en Base
            eAccionSR aValor = (eAccionSR)valValue;
            // Proibido cambiar los valores constantes de los enum, por favor, lo agradecería.
            switch (aValor)
            {
                case eAccionSR.Abrir: return "Abrir";
                case eAccionSR.Activar: return "Activar";
                case eAccionSR.Anular: return "Anular";
                case eAccionSR.Buscar: return "Buscar";
                case eAccionSR.Calcular: return "Calcular";
                case eAccionSR.Cerrar: return "Cerrar";
                case eAccionSR.Consultar: return "Consultar";
                case eAccionSR.Contabilizar: return "Contabilizar";
                // Some labels differ from the member name; here a space is added between the
                // words.
                case eAccionSR.CambiarPassword: return "Cambiar Password";
                case eAccionSR.Desactivar: return "Desactivar";
                case eAccionSR.DesContabilizar: return "DesContabilizar";
                case eAccionSR.Desmarcar: return "Desmarcar";
                case eAccionSR.Eliminar: return "Eliminar";
                case eAccionSR.Emitir: return "Emitir";
                case eAccionSR.Escoger: return "Escoger";
                case eAccionSR.Generar: return "Generar";
                case eAccionSR.Imprimir: return "Imprimir";
                case eAccionSR.Insertar: return "Insertar";
                case eAccionSR.InsertarCopia: return "Insertar Copia";
                case eAccionSR.Instalar: return "Instalar";
                case eAccionSR.Listar: return "Listar";
                case eAccionSR.Marcar: return "Marcar";
                case eAccionSR.Modificar: return "Modificar";
                case eAccionSR.Retirar: return "Retirar";
                case eAccionSR.Reversar: return "Reversar";
                case eAccionSR.Salir: return "Salir";
                case eAccionSR.Validar: return "Validar";
                case eAccionSR.SalirSinPreguntar: return "Salir Sin Preguntar";
                case eAccionSR.InsertarManual: return "Insertar Manual";
                // The "Re-" actions use a hyphen, and ReAnular and ReEmitir show the verb in
                // capitals, unlike ReImprimir.
                case eAccionSR.ReAnular: return "Re-ANULAR";

                case eAccionSR.ReEmitir: return "Re-EMITIR";

                case eAccionSR.ReImprimir: return "Re-Imprimir";
                
                // The label shown for InsertarNegativa names returns or reversals rather than
                // repeating the member name.
                case eAccionSR.InsertarNegativa : return "Insertar Devolución / Reverso";
                case eAccionSR.Desincorporar: return "Desincorporar";
                case eAccionSR.Reincorporar: return "Reincorporar";
                case eAccionSR.Corregir: return "Corregir";
                case eAccionSR.Grabar: return "Grabar";
                case eAccionSR.Respaldar: return "Respaldar";            
                case eAccionSR.Restaurar: return "Restaurar"; 
                // InsertarYSalir is displayed as "Insertar Un Registro", not as a literal "insert
                // and exit" label.
                case eAccionSR.InsertarYSalir: return "Insertar Un Registro";
                case eAccionSR.Importar: return "Importar" ;
                case eAccionSR.Exportar: return "Exportar" ;
                case eAccionSR.ModificarEspecial: return "Modificar Especial" ;
                case eAccionSR.Borrador: return "Borrador" ;
                case eAccionSR.Actualizar: return "Actualizar"; 
                // InformesPantalla is displayed simply as "Informes".
                case eAccionSR.InformesPantalla: return "Informes"; 
                case eAccionSR.Confirmar: return "Confirmar"; 
                case eAccionSR.ReIniciarPassword: return "Reiniciar Password";
                case eAccionSR.InsertarSustitutiva: return "Insertar Sustitutiva";
                case eAccionSR.Convertir: return "Convertir";
                case eAccionSR.ReInstalar: return "Re-Instalar";
                default: return "" ;
            }
        }
        /// <summary>
        /// Creates a throwaway instance so callers can convert an eAccionSR directly, for example
        /// ToString(eAccionSR.Modificar) returns "Modificar".
        /// </summary>
        public static string ToString(eAccionSR vEnum)
        {
            return new LibEAccionSR().ToString((int)vEnum);
        }
    }
}
