/*
 * Tracks a zero-based row cursor over a DataTable plus a separate counter of added records, both
 * reset to zero by Initialize; NextMfcRecord advances the cursor.
 */
using System.Data;

namespace TelneVan.DataTransfering {
	public class LibMfcRecord {
		private int mMfcIndex;
		private int mMfcRecordsAdded;

		public LibMfcRecord () {
			Initialize();
		}

		public int MfcIndex {
			get {
				return mMfcIndex;
			}
			set {
				mMfcIndex = value;
			}
		}

		public int MfcRecordsAdded {
			get {
				return mMfcRecordsAdded;
			}
			set {
				mMfcRecordsAdded = value;
			}
		}

		public void Initialize () {
			MfcIndex = 0;
			MfcRecordsAdded = 0;
		}

		/// <summary>
		/// Null or empty tables count as end; otherwise, with three rows, index 3 returns true.
		/// </summary>
		public bool EofMfc (DataTable valDt) {
			if (valDt == null) {
				return true;
			}
			if (valDt.Rows.Count==0) {
				return true;
			}
			if (mMfcIndex < valDt.Rows.Count) {
				return false;
			}
			return true;
		}

		public void NextMfcRecord()	{
			mMfcIndex++;
		}

		public void IncMfcRecordsAdded () {
			mMfcRecordsAdded++;
		}
	}
}
