/*
 * Supplies the shared behaviour of list-management view models whose data comes from one business
 * component with search. The constructor gets the component once from the subclass's
 * GetBusinessComponent. That component then serves searching, report data retrieval and the checks
 * before delete and update. Delete and update ask the component whether the selected model may be
 * used for that action, and only then hand over to the base class. Alert exceptions are shown as
 * warnings and other failures as errors; only access violations are rethrown.
 */
namespace TelneVan.Aos.UI.Mvvm {
   public abstract class LibMngViewModel<TViewModel, TModel>: LibMngViewModelBase<TViewModel, TModel>, TelneVan.Aos.Base.ILibNotifyOpenWindow
      where TViewModel: ViewModelBase, ILibInputViewModel {
      /// <summary>
      /// Set by the constructor; while it is null, the search command stays disabled.
      /// </summary>
      protected TelneVan.Aos.Base.ILibBusinessComponentWithSearch<System.Collections.Generic.IList<TModel>, System.Collections.Generic.IList<TModel>> BusinessComponent { get; set; }
      
      System.Guid TelneVan.Aos.Base.ILibNotifyOpenWindow.Id { get; set; }

      public override abstract string ModuleName { get; }
      protected abstract override TelneVan.Aos.Base.Report.ILibReportInfo GetDataRetrievesInstance();
      protected abstract override TViewModel CreateNewElement( TModel model, eAccionSR valAction );
      protected abstract override TelneVan.Aos.Base.ILibRpt GetReportForList( string valModuleName, TelneVan.Aos.Base.Report.ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, TelneVan.Aos.Base.LibGpParams valParams );
      protected override bool CanExecuteSearchCommand() {
         // Search needs all three: the search flag, a component, and access to the module.
         return this.CanSearch && this.BusinessComponent != null && base.HasAccessToModule();
      }
      internal override bool GetDataFromModule( string valModuleName, ref System.Xml.XmlDocument refXmlDocument, System.Text.StringBuilder valParams ) {
         // Forwards unchanged, so the component may replace refXmlDocument through the ref
         // parameter.
         return this.BusinessComponent.GetDataFromModule( valModuleName, ref refXmlDocument, valParams );
      }
      protected abstract TelneVan.Aos.Base.ILibBusinessComponentWithSearch<System.Collections.Generic.IList<TModel>, System.Collections.Generic.IList<TModel>> GetBusinessComponent();
      public LibMngViewModel() {
         // This runs before any subclass constructor body, so an override of GetBusinessComponent
         // must not depend on fields that body sets.
         this.BusinessComponent = this.GetBusinessComponent();
      }
      protected override void ExecuteDeleteCommand() {
         try {
            if( this.CurrentItem != null ) {
               System.Collections.Generic.IList<TModel> lst = new System.Collections.Generic.List<TModel>();
               // The check takes a list, so the single selected model is wrapped in a one-element
               // list.
               lst.Add( ( TModel )this.CurrentItem.GetModel() );
               // When the component returns false, the delete is skipped without any message from
               // this method.
               if( this.BusinessComponent.CanBeChoosen( lst, eAccionSR.Eliminar ) ) {
                  base.ExecuteDeleteCommand();
               }
            } else if( (this.Items != null) && (this.Items.Count > 0) ) {
               TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.MessageBox.Warning( this, "Debe seleccionar un elemento de la lista para ejecutar la acción.", this.Title );
            }
         } catch( System.AccessViolationException ) {
            // Rethrown so that the general handler below does not swallow access violations.
            throw;
         } catch( TelneVan.Aos.Catching.CyretraAlertException exc ) {
            // Alert exceptions use the module name as caption, while the selection warning above
            // uses Title.
            TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.MessageBox.Warning( this, exc.Message, this.ModuleName );
         } catch( System.Exception exc ) {
            TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError( exc, this.ModuleName );
         }
      }
      protected override void ExecuteUpdateCommand() {
         try {
            if( this.CurrentItem != null ) {
               System.Collections.Generic.IList<TModel> lst = new System.Collections.Generic.List<TModel>();
               lst.Add( ( TModel )this.CurrentItem.GetModel() );
               // Same flow as delete, but the component is asked with the Modificar action before
               // the base update runs.
               if( this.BusinessComponent.CanBeChoosen( lst, eAccionSR.Modificar ) ) {
                  base.ExecuteUpdateCommand();
               }
            } else if( (this.Items != null) && (this.Items.Count > 0) ) {
                  TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.MessageBox.Warning( this, "Debe seleccionar un elemento de la lista para ejecutar la acción.", this.Title );
               }
         } catch( System.AccessViolationException ) {
            throw;
         } catch( TelneVan.Aos.Catching.CyretraAlertException exc ) {
            TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.MessageBox.Warning( this, exc.Message, this.ModuleName );
         } catch( System.Exception exc ) {
            TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError( exc, this.ModuleName );
         }
      }
   }
}
