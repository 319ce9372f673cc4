/*
 * Recognizes the Windows end-session query whose flags ask applications to close so they can be
 * restarted, and records this in a static flag that nothing here ever clears.
 */
using System.Windows.Forms;
namespace TelneVan.Base {
		public class LibRM {
		const int WM_QUERYENDSESSION = 0x11;
		const int ENDSESSION_CLOSEAPP = 0x1;
		static bool mPendingRequest = false;

		
		public static bool IsRestartMessage(Message msg) {
			bool vlRdo=false;
			if (msg.Msg == WM_QUERYENDSESSION) {
				if ((msg.LParam.ToInt64() & ENDSESSION_CLOSEAPP) == ENDSESSION_CLOSEAPP) {
					vlRdo=true;
					mPendingRequest = true;
				}
			}
			return vlRdo;
		}
		public static bool PendingRequest { 
			get { return mPendingRequest; }
		}

		}
}
