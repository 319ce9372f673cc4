/*
 * Describes one printer-model row for a grid, with a column for each of its three properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel
{
    public class FkPrinterModelViewModel : IFkPrinterModelViewModel
    {
        /// <summary>
        /// Each attribute supplies the column header text and its width.
        /// </summary>
        [LibGridColumAttribute("Modelo de Impresora", Width = 200)]
        public String Model
        {
            get;
            set;
        }
        [LibGridColumAttribute("Aplica Para", Width = 400)]
        public String AppliesFor
        {
            get;
            set;
        }
        /// <summary>
        /// The bool column shows whether the model can print in text mode.
        /// </summary>
        [LibGridColumAttribute("Puede Imprimir en Modo Texto?", Width = 200)]
        public bool CanPrintInTextMode
        {
            get;
            set;
        }
    }
}
