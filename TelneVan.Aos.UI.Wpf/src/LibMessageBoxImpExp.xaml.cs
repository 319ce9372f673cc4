/*
 * Declares eActionImpExp, an internal enumeration of five members usable only inside this
 * assembly.
 */
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.UI.Wpf
{
    internal enum eActionImpExp
    {
        eAIE_Exportar,
        eAIE_Importar,
        eAIE_Instalar,
        eAIE_Reinstalar,
        eAIE_Convertir
    }
}
