/*
 * Holds the report name that is shown as a grid column.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel
{
    public class FkGraphPrnReportMarginViewModel : IFkGraphPrnReportMarginViewModel
    {
        /// <summary>
        /// The column is titled "ReportName" and is 400 units wide.
        /// </summary>
        [LibGridColumAttribute("ReportName", Width = 400)]
        public String ReportName
        {
            get;
            set;
        }
    }
}
