/*
 * Declares per-table hooks: whether a row may be chosen for an eAccionSR action, and a step run
 * before deletion.
 */
using System.Data;
using TelneVan.DefGen;

namespace TelneVan.Navigator {
   /// <summary>
   /// PARAMETIZABLE
   /// </summary>
   public interface ILibTableNav {
      bool CanBeChoosen(DataRow vCurrentRow, eAccionSR valAction, bool valShowMessage);
      bool DoProcessBeforeDelete(DataRow vCurrentRow);
   }
}
