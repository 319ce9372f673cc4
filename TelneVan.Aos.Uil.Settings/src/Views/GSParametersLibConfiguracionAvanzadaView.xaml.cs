/*
 * Code-behind view whose constructor only builds the XAML-declared content by calling
 * InitializeComponent.
 */
namespace TelneVan.Aos.Uil.Settings.Views {
   public partial class GSParametersLibConfiguracionAvanzadaView  {
      public GSParametersLibConfiguracionAvanzadaView(){
         InitializeComponent();
      }
   }
}
