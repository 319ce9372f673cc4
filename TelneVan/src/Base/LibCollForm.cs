/*
 * Keeps an ordered, untyped list of window handles that callers add to, remove from and read by
 * position. It enumerates them with a nested enumerator that indexes the live list, so adding or
 * removing items during a foreach shifts which items are visited.
 */
using System.Collections;
using System.Windows.Forms;

namespace TelneVan.Base {
	public class LibCollForm : IEnumerable {
		private ArrayList mMyAppForms;

		public LibCollForm() {
			mMyAppForms = new ArrayList();
		}

		public IWin32Window this[int valIndex] {
			get { return ( IWin32Window )mMyAppForms[valIndex]; }
			set { mMyAppForms[valIndex] = value; }
		}

		public void Add( IWin32Window valForm ) {
			mMyAppForms.Add( valForm );
		}

		public void Remove( IWin32Window valForm ) {
			mMyAppForms.Remove( valForm );
		}

		//Implementación de los métodos de la interfaz IEnumerable
		public IEnumerator GetEnumerator() {
			return new AppFormEnumerator( this );
		}

		private class AppFormEnumerator : IEnumerator {
			private LibCollForm mCollForm;
			//Contiene la ubicación actual del elemento.
			private int mLocation;

			public AppFormEnumerator( LibCollForm initCollForm ) {
				mCollForm = initCollForm;
				mLocation = -1;
			}

			public void Reset() {
				mLocation = -1;
			}

			public bool MoveNext() {
				mLocation++;
				// True while the advanced position is still a valid index; an empty list gives
				// false on the first call.
				return ( mLocation <= mCollForm.mMyAppForms.Count - 1 );
			}

			public object Current {
				get {
					// Before the first MoveNext or past the end this yields null instead of
					// throwing.
					if ( mLocation < 0 || mLocation >= mCollForm.mMyAppForms.Count )
						return null;
					else
						return mCollForm.mMyAppForms[mLocation];
				}
			}

		} // private class AppFormEnumerator : IEnumerator
	}
}
