/*
 * Keeps an ordered list of pairs, each holding a display value and a database value. Add wraps the
 * two strings in a new LibItemRelatedStrings, and the indexer casts items back out of
 * CollectionBase's untyped List.
 */
using System.Collections;

namespace TelneVan.Base
{
    //-------------------------------------------------------------------------------------
    // Lista de pares valor a mostrar / valor en la base de datos (LibItemRelatedStrings).
    public class LibCollRelatedStrings : CollectionBase
    {
        //-------------------------------------------------------------------------------------
        public LibItemRelatedStrings this[int index]
        {
            // An index outside 0..Count-1 throws from the inner list.
            get { return (LibItemRelatedStrings)List[index]; }
        }
        //-------------------------------------------------------------------------------------
        public void Add(string valDisplayValue, string valDbValue)
        {
            // Duplicates are not checked, so adding the same pair twice keeps both, in insertion
            // order.
            LibItemRelatedStrings item = new LibItemRelatedStrings();
            item.DisplayValue = valDisplayValue;
            item.DbValue = valDbValue;
            List.Add(item);
        }
    }
}
