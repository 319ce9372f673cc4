/*
 * Manages the list of attached-file rows for a support request. Each stored file model is wrapped
 * in a row view model that keeps a link to the request, so a row can act through the request's own
 * commands.
 */
using System.Collections.ObjectModel;

using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
   public class RequestSupportAttachedFileMngViewModel : LibMngDetailViewModel<RequestSupportAttachedFileViewModel, RequestSupportAttachedFile>
   {
      #region Properties

      public override string ModuleName { get { return "Archivo Adjunto"; } }

      public RequestSupportViewModel Master { get; set; }

      #endregion //Properties

      #region Constructors

      /// <summary>
      /// Used for searching: it sets only the master and the title and adds no rows.
      /// </summary>
      public RequestSupportAttachedFileMngViewModel(RequestSupportViewModel initMaster)
      {
         Master = initMaster;
         Title = "Buscar " + ModuleName;
      }

      public RequestSupportAttachedFileMngViewModel(RequestSupportViewModel initMaster, ObservableCollection<RequestSupportAttachedFile> initDetail, eAccionSR initAction)
      {
         Master = initMaster;
         // Each existing model gets its own row with the given action, and the row is initialized
         // before it is added.
         foreach (RequestSupportAttachedFile childModel in initDetail)
         {
            RequestSupportAttachedFileViewModel childViewModel = new RequestSupportAttachedFileViewModel(Master, childModel, initAction);
            childViewModel.InitializeViewModel(initAction);
            Add(childViewModel);
         }
      }

      #endregion //Constructors

      #region Methods

      protected override RequestSupportAttachedFileViewModel CreateNewElement(RequestSupportAttachedFile valModel)
      {
         RequestSupportAttachedFile newModel = valModel;
         if (newModel == null)
         {
            newModel = new RequestSupportAttachedFile();
         }
         return new RequestSupportAttachedFileViewModel(Master, newModel, eAccionSR.Insertar);
      }

      /// <summary>
      /// Sets Master again before the created event fires, so every new row points to this
      /// manager's request whichever path built it.
      /// </summary>
      protected override void RaiseOnCreatedEvent(RequestSupportAttachedFileViewModel valViewModel)
      {
         valViewModel.Master = Master;
         base.RaiseOnCreatedEvent(valViewModel);
      }

      #endregion //Methods
   }//End of class RequestSupportAttachedFileMngViewModel

}//End of namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
