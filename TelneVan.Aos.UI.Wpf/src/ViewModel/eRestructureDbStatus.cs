/*
 * Declares eRestructureDbStatus, a four-value status enumeration, with the missing XML comment
 * warning switched off; Pending comes first and so is the default of any unset field of this type.
 */
using System.ComponentModel.Composition;
using TelneVan.Aos.Brl;
using TelneVan.Aos.Dal;
using TelneVan.Aos.DefGen;
using System.Data;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Reflection;
using TelneVan.Aos.Base;
using DataRowView = System.Data.DataRowView;
#pragma warning disable 1591 // Ignore "Missing XML Comment" warning
namespace TelneVan.Aos.UI.Wpf.ViewModel
{
    public enum eRestructureDbStatus
    {
        Pending,
        Success,
        Cancelled,
        Error
    }
}
