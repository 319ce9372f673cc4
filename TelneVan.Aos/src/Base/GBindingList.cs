/*
 * The detail list of a master record: an observable collection (grids bind to it and detail
 * view models take it as such) that also says whether the screens may add, edit or remove rows.
 */
using System.Collections.ObjectModel;

namespace TelneVan.Aos.Base {
   public class GBindingList<T> : ObservableCollection<T> {
      public GBindingList() {
         AllowNew = true;
         AllowEdit = true;
         AllowRemove = true;
      }

      public bool AllowNew { get; set; }
      public bool AllowEdit { get; set; }
      public bool AllowRemove { get; set; }
   }
}
