/*
 * Declares delegate types an import uses to show its progress objects, set progress state and show
 * its bar.
 */
namespace TelneVan.DataTransfering {
   public delegate void DlgtImportDisplayProgressObjects(string valModuleName);
   public delegate void DlgtImportInitProcessState(int valMaxRecords, string valCaption, bool valAddWaitTextToCaption);
   public delegate void DlgtImportShowProgressBar();
}
