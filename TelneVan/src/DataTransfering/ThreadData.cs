/*
 * Holds a format-type string and a boolean result as public fields.
 */
using System.Data; //DataTable

namespace TelneVan.DataTransfering {
	public class ThreadData {
		public string mFormatType;
		public bool mResult;
	}
}
