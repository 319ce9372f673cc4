/*
 * Supplies fixed text for the printing-tips panel: a required font-size and typeface warning, and
 * a table that maps dot-matrix printer models to the switch or emulation setting each one needs.
 */
using System.Collections.Generic;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel {
    public class PrintTipsViewModel : LibGenericViewModel {
        #region Constants

        public const string TipsPropertyName = "Tips";

        #endregion

        #region Attributes
        #endregion

        #region Properties

        public override string ModuleName {
            get {
                return "Tips de Impresión";
            }
        }

        public string Important {
            get {
                return "El tamaño de letra de su impresora debe ser de 10 caracteres por pulgada (10 cpi) y el tipo de letra debe ser DRAFT";
            }
        }
        /// <summary>
        /// Builds a new dictionary on every read, so changes made to the returned object are lost.
        /// </summary>
        public Dictionary<string, string> ListHelpfulHints {
            get {
                return FillListHelpfulHints();
            }
        }

        #endregion

        #region Events
        #endregion

        #region Public Methods
        public PrintTipsViewModel() { }
        #endregion

        #region Protected Methods
        
        /// <summary>
        /// Adds nothing to the base initialization.
        /// </summary>
        protected override void InitializeLookAndFeel() {
            base.InitializeLookAndFeel();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Keys are the printer models and values are the instructions. A duplicate key would make
        /// the initializer throw ArgumentException on every read of ListHelpfulHints.
        /// </summary>
        private Dictionary<string, string> FillListHelpfulHints() {
            return new Dictionary<string, string> {
                { "CITIZEN 200GX, GSX-130", "Colocar On el DIP Switch Nº 1-1 (IBM Emulation)" },
                { "CITIZEN GSX-230", "Usar la propiedad IBM Emulation. Para realizarlo, revise el Capítulo Nº 2, páginas de la 32 ala 38, Sección \"VuePrint Menu Group\"" },
				{ "EPSON FX-870/1070", "Usar la Propiedad IBM Emulation. Para realizarlo, revise la página Nº 3-9 de su manual, sección \"Changing Group 1 Default Settings\"" },
				{ "EPSON FX-850/1050", "Usar la Propiedad IBM Emulation. Para realizarlo, coloque en ON el DIP Switch 1-4. (Switch Nº 4 del banco de Switches Nº 1)" },
				{ "EPSON LQ-570+/1070+", "Usar la propiedad IBM Emulation. Para realizarlo, coloque en ON el DIP Switch 1-6. (Switch Nº 6 del banco de Switches Nº 1)" },
				{ "EPSON ACTION PRINTER 5000/5500", "Colocar en ON el DIP Switch 2-4 correspondiente a \"Auto Line Feed\" (Switch Nº 4 del banco de Switches Nº 2)" },
				{ "PANASONIC KX-P1180, KX-P1191", "Colocar en ON el DIP Switch Nº 1-1 (IBM Mode)" }
            };
        }
        #endregion
    }
}
