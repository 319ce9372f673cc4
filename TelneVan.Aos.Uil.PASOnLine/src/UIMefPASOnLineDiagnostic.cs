/*
 * Exposes the "Dr. PAS" diagnostic screen as a pluggable UI component under the "PAS en línea"
 * group. It follows the same pattern as the other pluggable screens: InitializeIfNecessary builds
 * the view model once, Reload runs its search, and the search view and ribbon read from that
 * single view model. Errors other than access violations are shown with the component name.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;

using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.UI.WpfControls;
using TelneVan.Aos.Uil.PASOnLine.ViewModel;

#endregion

namespace TelneVan.Aos.Uil.PASOnLine
{
   /// <summary>
   /// The second argument is the group string this component is listed under.
   /// </summary>
   [LibMefUilComponentMetadataAttribute(typeof(UIMefPASOnLineDiagnostic), "PAS en línea")]
   public class UIMefPASOnLineDiagnostic : ILibMefUilComponent
   {
      #region Propiedades
      private DiagnosticMngViewModel _ViewModel;
      private ContentControl _View;

      public string Name
      {
         get
         {
            return "Dr. PAS";
         }
      }

      public Uri Image
      {
         get
         {
            return null;
         }
      }

      public ObservableCollection<LibRibbonTabData> RibbonTabData
      {
         get
         {
            // Returns null until the view model exists, so a host reading the ribbon early gets no
            // tabs.
            if(_ViewModel != null)
            {
               return _ViewModel.RibbonData.TabDataCollection;
            }

            return null;
         }
      }

      public ContentControl View
      {
         get
         {
            // Created once with the current view model; reading View before initialization leaves
            // it permanently bound to null.
            if(_View == null)
            {
               _View = new GSSearchView() { DataContext = _ViewModel };
            }

            return _View;
         }
      }
      public bool IsInitialized
      {get;private set;}
      public LibXmlMemInfo AppMemoryInfo
      { get; set; }

      public LibXmlMFC Mfc
      { get; set; }
      #endregion //Propiedades

      #region ILibMefUilComponent

      public void InitializeIfNecessary()
      {
         try
         {
            if(!IsInitialized)
            {
               // The flag is marked first, so a failing DiagnosticMngViewModel constructor is not
               // retried and leaves _ViewModel null.
               IsInitialized = true;

               _ViewModel = new DiagnosticMngViewModel();
            }
         }
         catch(AccessViolationException)
         {
            throw;
         }
         catch(Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, Name);
         }
      }

      public void Reload()
      {
         try
         {
            // Guarantees initialization before searching; when construction failed, the null check
            // skips the search without raising a second error.
            InitializeIfNecessary();
            if(_ViewModel != null)
            {
               _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
         }
         catch(AccessViolationException)
         {
            throw;
         }
         catch(Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, Name);
         }
      }

      #endregion //ILibMefUilComponent
   }

}
