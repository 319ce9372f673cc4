/*
 * Declares delegate types for progress updates, ending a process, looking up item text, and
 * setting window text, visibility and top position.
 */
namespace TelneVan.Base {
   public delegate void DlgtAddProgress();
   public delegate void DlgtEndProcess();
   public delegate string DlgtGetItemText(int valItemIndex);
   public delegate void DlgtPutWindowOnTop();
   public delegate void DlgtSetText(string valText);
   public delegate void DlgtSetVisible(bool valVisible);
   public delegate void DlgtShowProgressBar();
}
