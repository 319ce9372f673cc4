/*
 * Treats two lazily imported MEF UI components as equal when their metadata Name values are equal.
 * Every component gets the same hash code, so hashed collections decide equality through the Name
 * comparison alone.
 */
using System;
using System.Collections.Generic;
using TelneVan.Aos.UI.Contracts;

namespace TelneVan.Aos.UI.Mvvm {
    
    public class MefComponentComparer : IEqualityComparer<System.Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata>> {
        
        private Object _Obj = new Object();
        public bool Equals(System.Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata> x, System.Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata> y) {
            return x.Metadata.Name.Equals(y.Metadata.Name);
        }
        public int GetHashCode(System.Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata> obj) {            
            return _Obj.GetHashCode() + 1;
        }
    }
}
