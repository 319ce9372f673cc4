/*
 * Builds the exception form from the captured exception's message, type name and stack trace, adds
 * the program's static information, and shows it modally on the calling thread.
 */
using System.Windows.Media;
using TelneVan.Aos.Catching;

namespace TelneVan.Aos.UI.Wpf {
	/// <summary>
	/// Parte de LibExceptionDisplay que corre en el hilo STA de ShowSTA: muestra la ventana de
	/// error con los datos que recibe en un ThreadErrorData.
	/// </summary>
	public partial class LibExceptionDisplay {
		static private void InvokeErrorMsgWindow(object valThreadErrorData) {
			ThreadErrorData vThreadErrorData = valThreadErrorData as ThreadErrorData;
			// Shows nothing unless it gets a ThreadErrorData that holds an exception.
			if (vThreadErrorData == null || vThreadErrorData._Exception == null) {
				return;
			}
			// A message without its own SQL text falls back to LibExceptionMng.LastSql.
			string vLastSql = string.IsNullOrEmpty(vThreadErrorData._LastSql) ? LibExceptionMng.LastSql : vThreadErrorData._LastSql;
			LibFrmExceptionMsg vfrmExceptionMsg = new LibFrmExceptionMsg(vThreadErrorData._Exception, vThreadErrorData._Exception.Message,
																		 vThreadErrorData._Exception.GetType().ToString(), vThreadErrorData._Exception.StackTrace, vLastSql,
																		 vThreadErrorData._AdditionalInfo, vThreadErrorData._RecordUserName);
			vfrmExceptionMsg.SetInfoOfProgram(CurrentCompanyName, ProgramName, ProgramVersion, DataBaseVersion, ProgramInitials);
			vfrmExceptionMsg.CurrentRegSettings = CurrentRegSett;
			if (!string.IsNullOrEmpty(vThreadErrorData._Title)) {
				vfrmExceptionMsg.Title = vThreadErrorData._Title;
			}
			// A ProgrammerException, or a caller that asks for it, gets a CadetBlue background to
			// tell it apart.
			if (vThreadErrorData._DisplayWithLookForProgrammer || vThreadErrorData._Exception is ProgrammerException) {
				vfrmExceptionMsg.Background = Brushes.CadetBlue;
			}
			// ShowDialog blocks this thread until the user closes the form.
			vfrmExceptionMsg.ShowDialog();
		}
	}
}
