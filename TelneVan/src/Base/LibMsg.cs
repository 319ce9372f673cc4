/*
 * Shows the program's Spanish-language dialogs through static wrappers over MessageBox and the
 * custom LibFrmMessage and LibFrmInputBox forms. Most standard boxes pass through one of two
 * private GeneralMessage overloads, with or without an owner window, which swap in DefaultTitle
 * when the given title is empty. Question dialogs turn the pressed button into a bool, true for
 * the affirmative button. Programmer-facing messages are shown only while
 * LibApp.IsRunningFromIde() returns true. The custom-form helpers create a form, call its
 * InitLookAndFeel...AndShow method, and read the result from the form after that call returns,
 * while mDefaultTitle is the one piece of state shared by all calls.
 */
using System;
using System.Windows.Forms;

namespace TelneVan.Base {
	public class LibMsg {

		/// <summary>
		/// With a private constructor no instance can be made outside the class, so callers use
		/// only the static members.
		/// </summary>
		private LibMsg() {
		}
		//------------------------------------------------------------
		private static System.Windows.Forms.DialogResult GeneralMessage(IWin32Window refOwner, string valMessage, string valTitle, MessageBoxButtons valButton, MessageBoxIcon valIcon, MessageBoxDefaultButton valDefaultButton, MessageBoxOptions valOptions) {
			System.Windows.Forms.DialogResult RetValue;
			// An empty title falls back to DefaultTitle only when one has been set. For example,
			// Error(owner, "x", "") with DefaultTitle "Sistema" shows the title "Sistema", while
			// with DefaultTitle empty the box has no title. valTitle must not be null, because its
			// Length is read.
			if ((valTitle.Length == 0) && (mDefaultTitle.Length > 0)) {
				valTitle = LibMsg.DefaultTitle;
			}
			// Passing refOwner shows the box in front of that window. The call blocks until the
			// user closes the box and returns the button pressed, which the bool wrappers below
			// test.
			RetValue = System.Windows.Forms.MessageBox.Show(refOwner, valMessage, valTitle, valButton, valIcon);
			return RetValue;
		}
		//------------------------------------------------------------
		private static System.Windows.Forms.DialogResult GeneralMessage(string valMessage, string valTitle, MessageBoxButtons valButton, MessageBoxIcon valIcon, MessageBoxDefaultButton valDefaultButton, MessageBoxOptions valOptions) {
			System.Windows.Forms.DialogResult RetValue;
			
			// Same title fallback as the owner overload, so both paths treat an empty title alike.
			if ((valTitle.Length == 0) && (mDefaultTitle.Length > 0)) {
				valTitle = LibMsg.DefaultTitle;
			}
			// With no owner, MessageBox attaches the box to the currently active window.
			RetValue = System.Windows.Forms.MessageBox.Show(valMessage, valTitle, valButton, valIcon);
			return RetValue;
		}
		//------------------------------------------------------------
		public static void Success(IWin32Window refOwner, string valMessage) {
			// The fixed title "EXITO" is never empty, so DefaultTitle never applies to success
			// messages.
			GeneralMessage(refOwner, valMessage, "EXITO", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void Success(string valMessage) {
			GeneralMessage(valMessage, "EXITO", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void Error(IWin32Window refOwner, string valMessage, string valTitle) {
			GeneralMessage(refOwner, valMessage, valTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void Error(string valMessage, string valTitle) {
			GeneralMessage(valMessage, valTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void Error(string valMessage) {
			// This overload always titles the box "ERROR" and shows the Hand (stop) icon.
			GeneralMessage(valMessage, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void Information(IWin32Window refOwner, string valMessage, string valTitle) {
			GeneralMessage(refOwner, valMessage, valTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void Information(string valMessage, string valTitle) {
			GeneralMessage(valMessage, valTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void Alert(IWin32Window refOwner, string valMessage, string valTitle) {
			GeneralMessage(refOwner, valMessage, valTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void Alert(string valMessage, string valTitle) {
			GeneralMessage(valMessage, valTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void Warning(IWin32Window refOwner, string valMessage) {
			GeneralMessage(refOwner, valMessage, "ADVERTENCIA", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void Programmer(IWin32Window refOwner, string valMessage) {
			// Outside the IDE this call does nothing at all, so end users never see programmer
			// messages.
			if (LibApp.IsRunningFromIde()) {
				GeneralMessage(refOwner, valMessage, "MENSAJE PROGRAMADOR", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
			}
		}
		//------------------------------------------------------------
		public static void Programmer(string valMessage) {
			if (LibApp.IsRunningFromIde()) {
				GeneralMessage(valMessage, "MENSAJE PROGRAMADOR", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
			}
		}
		//------------------------------------------------------------
		public static bool YesNoMsg(IWin32Window refOwner, string valMessage, string valTitle) {
			bool RetValue;
			// Only Yes gives true. No, or any other result, gives false.
			System.Windows.Forms.DialogResult TmpResult = GeneralMessage(refOwner, valMessage, valTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
			if (TmpResult == DialogResult.Yes) {
				RetValue = true;
			} else {
				RetValue = false;
			}
			return RetValue;
		}
		//------------------------------------------------------------
		public static bool OkCancelMsg(IWin32Window refOwner, string valMessage, string valTitle) {
			bool RetValue;
			System.Windows.Forms.DialogResult TmpResult = GeneralMessage(refOwner, valMessage, valTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
			// Only OK gives true. Cancel or any other result gives false.
			if (TmpResult == DialogResult.OK) {
				RetValue = true;
			} else {
				RetValue = false;
			}
			return RetValue;
		}
		//------------------------------------------------------------
		public static bool OkCancelMsg(string valMessage, string valTitle) {
			// Same OK-to-true mapping as the owner overload, written as one expression.
			bool RetValue = (GeneralMessage(valMessage, valTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly) == DialogResult.OK ? true : false);
			return RetValue;
		}
		//------------------------------------------------------------
		public static bool YesNoMsg(string valMessage, string valTitle) {
			bool RetValue;
			System.Windows.Forms.DialogResult TmpResult = GeneralMessage(valMessage, valTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
			if (TmpResult == DialogResult.Yes) {
				RetValue = true;
			} else {
				RetValue = false;
			}
			return RetValue;
		}
		//------------------------------------------------------------
		public static bool Pause(string valMessage) {
			// The instruction text is appended to the caller's message. A true result (Yes) means
			// continue and false (No) means the caller should stop.
			bool RetValue = YesNoMsg(valMessage + "\n Presione [Sí/Yes] para continuar ó [No] para Salir.", "PAUSA");
			return RetValue;
		}
		//------------------------------------------------------------
		public static bool RetryCancelMsg(IWin32Window refOwner, string valMessage, string valTitle) {
			bool RetValue;
			System.Windows.Forms.DialogResult TmpResult = GeneralMessage(refOwner, valMessage, valTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
			// Only Retry gives true, so callers can loop while this returns true.
			if (TmpResult == DialogResult.Retry) {
				RetValue = true;
			} else {
				RetValue = false;
			}
			return RetValue;
		}
		//------------------------------------------------------------
		public static bool Confirm(IWin32Window refOwner, string valMessage, string valTitle) {
			bool RetValue;
			// Works like YesNoMsg, but shows the Asterisk icon instead of Question.
			System.Windows.Forms.DialogResult TmpResult = GeneralMessage(refOwner, valMessage, valTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
			if (TmpResult == DialogResult.Yes) {
				RetValue = true;
			} else {
				RetValue = false;
			}
			return RetValue;
		}
		//------------------------------------------------------------
		public static bool Confirm(IWin32Window refOwner, string valMessage) {
			// Uses the default title "Confirmar".
			return LibMsg.Confirm(refOwner, valMessage, "Confirmar");
		}
		//------------------------------------------------------------
		public static bool ConfirmExitDontStore(IWin32Window refOwner, string valMessageName) {
			// valMessageName appears both in the text and as the title. For example, "cliente"
			// yields "¿Desea salir sin grabar cliente?." under the title "cliente". true (Yes)
			// means leave without saving.
			bool RetValue = LibMsg.Confirm(refOwner, "¿Desea salir sin grabar " + valMessageName + "?." + "\n" + "Pulse [SI] para salir, [NO] para regresar a la pantalla.", valMessageName);
			return RetValue;
		}
		//------------------------------------------------------------
		public static void ShowRequiredFields(IWin32Window refOwner, string valRequiredFields) {
			// A comma in the list picks the plural wording. For example, "Nombre" gives "El campo
			// Nombre es obligatorio." and "Nombre, Código" gives "Los campos Nombre, Código son
			// obligatorios.". A negative InStr result means no comma was found.
			if (LibString.InStr(valRequiredFields, ",", 0) < 0) {
				LibMsg.Information(refOwner, "El campo " + valRequiredFields + " es obligatorio.", "Atención");
			} else {
				LibMsg.Information(refOwner, "Los campos " + valRequiredFields + " son obligatorios.", "Atención");
			}
		}
        //--------------------------------------------------------------------
        public static void FieldValueAlreadyExists(IWin32Window refOwner, string valFieldName, string valRecordMessageName) {
            // Goes through Warning, so it gets the fixed "ADVERTENCIA" title and no icon.
            LibMsg.Warning(refOwner, "Este valor de " + valFieldName + " de " + valRecordMessageName + " ya existe.");
        }
		//------------------------------------------------------------
		public static void Warning(string valMessage) {
			GeneralMessage(valMessage, "ADVERTENCIA", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void InvalidInput(string valMessage) {
			GeneralMessage(valMessage, "Entrada Inválida de Datos", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static void PM(string valMessage) {
            string tmpStackTrace = "";
            // Each StackTrace is built from a single frame at depths 1, 2 and 3 above PM, and
            // their texts are joined to show where the message came from. When PM is reached
            // through Deprecated or CodeMissingFor, frame 1 is that helper, so frames 2 and 3
            // point at the real caller. The trace is built even when Programmer then shows
            // nothing.
            tmpStackTrace += new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(1)).ToString();
            tmpStackTrace += new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(2)).ToString();
            tmpStackTrace += new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(3)).ToString();
			LibMsg.Programmer(valMessage + "\n\n" + "Message Invoked at:" + tmpStackTrace + "...");
		}
		//------------------------------------------------------------
		public static void Deprecated (string valNameOldRoutine, string valNameNewRoutine) {
			// Goes through PM, so it is shown only in the IDE and carries the caller's location.
			LibMsg.PM("No usar la rutina/función '" + valNameOldRoutine + "', utilizar '" + valNameNewRoutine + "'. Si hay cambios en la cantidad o tipo de datos de los parámetros, verifique con el encargado de librería.");
		}
		//------------------------------------------------------------
		public static void CodeMissingFor(string valProcessOrActionName) {
			// Goes through PM, so it appears only in the IDE, with the location of the code that
			// still lacks an implementation.
			LibMsg.PM("Falta programarlo para: " + valProcessOrActionName);
		}
		//------------------------------------------------------------
		public static void ValidationError(IWin32Window refOwner, string valMessage, string valRecordUserName) {
			// This separator (a newline, an indent and an asterisk) turns each item into a bullet
			// line. tmpDefMsg ends with one so that the first item also gets a bullet.
			const string tmpRepcharacteristic = "\n    *  ";
			string tmpDefMsg = "Se han encontrado los siguientes errores al validar la entrada de datos:" + tmpRepcharacteristic;

			// Nothing is shown while LibRM.PendingRequest is true or when the message is empty.
			if (LibRM.PendingRequest || (valMessage.Length == 0)) {
				return;
			}

			// Each "<->" becomes a bullet, and the header is prepended only when at least one
			// marker exists. For example, "Nombre vacío<->Código vacío" becomes the header, then
			// "\n    *  Nombre vacío\n    *  Código vacío". A message without markers is shown as
			// given, with no header.
			if (LibString.InStr(valMessage, "<->") >= 0) {
				valMessage = LibString.Replace(valMessage, "<->", tmpRepcharacteristic);
				valMessage = tmpDefMsg + valMessage;
			}
			// A non-empty record name is appended to the title. For example, "cliente" gives
			// "Validación de Datos de cliente", while an empty name leaves just "Validación de
			// Datos".
			if (LibString.Len(valRecordUserName) > 0) {
				valRecordUserName = " de " + valRecordUserName;
			}
			GeneralMessage(valMessage, "Validación de Datos" + valRecordUserName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}
		//------------------------------------------------------------
		public static string InputBox(IWin32Window refOwner, string valTitle, string valMessage, out bool outCancel) {
			// The text and the cancel flag are read from the form after InitLookAndFeelAndShow
			// returns. Callers should check outCancel before trusting the returned text.
			LibFrmInputBox tmpFrm = new LibFrmInputBox();
			tmpFrm.InitLookAndFeelAndShow(refOwner, valTitle, valMessage);
			string RetValue = tmpFrm.InputText;
			outCancel = tmpFrm.CancelPressed;
			tmpFrm = null;
			return RetValue;
		}
		//------------------------------------------------------------
		public static string RequestOption(string valTitle, string valMessage, string valProcessName, string[] valArrayOfResponses, out bool outCancelled) {
			LibFrmMessage tmpFrmRequestOption;
			string RetValue = "";

			outCancelled = false;
			tmpFrmRequestOption = new LibFrmMessage();
			tmpFrmRequestOption.InitLookAndFeelAndShow(valTitle, valMessage, valProcessName, valArrayOfResponses);
			// A PressedResult of "None" counts as cancellation. In that case the method returns ""
			// with outCancelled true. Otherwise it returns the text of the chosen response.
			if (LibString.S1IsEqualToS2(tmpFrmRequestOption.PressedResult, "None")) {
				outCancelled = true;
			} else {
				RetValue = tmpFrmRequestOption.PressedResult;
			}

			tmpFrmRequestOption = null;
			return RetValue;
		}
		//------------------------------------------------------------
		public static string RequestOption(string valTitle, string valMessage, string[] valArrayOfResponses, out bool outCancelled) {
			// Passes an empty process name to the full overload.
			return LibMsg.RequestOption(valTitle, valMessage, "", valArrayOfResponses, out outCancelled);
		}
		//------------------------------------------------------------
		public static void ForeignKeyCanNotBeDeleted(IWin32Window refOwner, string valRequesterRecordUserName, string valReplayerRecordUserName) {
			LibMsg.Warning(refOwner, valRequesterRecordUserName + " es usado en algún(os) " + valReplayerRecordUserName + "(s). No se puede eliminar.");
		}
		//------------------------------------------------------------
		public static void ForeignKeyCanNotBeDeleted(string valRequesterRecordUserName, string valReplayerRecordUserName, eGender valGender) {
			// Prefixes the message with the article that LibText.DemonstrativeArticle returns for
			// valGender, then shows it through the ownerless Warning.
			LibMsg.Warning(LibText.DemonstrativeArticle(valGender, false, true) + " " + valRequesterRecordUserName + " es usado en algún(os) " + valReplayerRecordUserName + "(s). No se puede eliminar.");
		}
		//------------------------------------------------------------
		private static string MsgCloseAllWindows(string valAction, bool valIsMultiuserVersion, bool valAllUsersMustExitApplication) {
			// The extra line asking other users to leave is added only when both flags are true.
			// For example, ("respaldar", true, false) yields just "Debe cerrar todas las pantallas
			// para poder respaldar".
			string tMsg = "Debe cerrar todas las pantallas para poder " + valAction;
			if (valIsMultiuserVersion) {
				if (valAllUsersMustExitApplication) {
					tMsg = tMsg + LibString.CRLF() + "Para asegurar la consistencia de su data, avise a los demás usuarios que salgan del sistema.";
				}
			}
			return tMsg;
		}
		//------------------------------------------------------------
		internal static void CloseAllWindowsToPerformAction(IWin32Window refOwner, string valAction, bool valIsMultiuserVersion, bool valAllUsersMustExitApplication) {
			// The internal overloads expose the multiuser flags. The public ones pass false, false
			// and so always get the one-sentence message.
			LibMsg.Alert(refOwner, LibMsg.MsgCloseAllWindows(valAction, valIsMultiuserVersion, valAllUsersMustExitApplication), "IMPORTANTE");
		}
		//------------------------------------------------------------
		public static void CloseAllWindowsToPerformAction(IWin32Window refOwner, string valAction) {
			LibMsg.Alert(refOwner, LibMsg.MsgCloseAllWindows(valAction, false, false), "IMPORTANTE");
		}
		//------------------------------------------------------------
		internal static void CloseAllWindowsToPerformAction(string valAction, bool valIsMultiuserVersion, bool valAllUsersMustExitApplication) {
			LibMsg.Alert(LibMsg.MsgCloseAllWindows(valAction, valIsMultiuserVersion, valAllUsersMustExitApplication), "IMPORTANTE");
		}
		//------------------------------------------------------------
		public static void CloseAllWindowsToPerformAction(string valAction) {
			LibMsg.Alert(LibMsg.MsgCloseAllWindows(valAction, false, false), "IMPORTANTE");
		}
		//------------------------------------------------------------
		internal static string MsgValueExceedLimitsForDataType(string valValue, string valDataTypeLowerLimit, string valDataTypeUpperLimit) {
			string RetValue;
			// Builds a three-part text: the offending value, then a bulleted lower limit and a
			// bulleted upper limit. For example, ("300", "0", "255") lists "Límite Inferior: 0"
			// and "Límite Superior: 255". The string is only returned, not shown.
			RetValue = "El valor especificado '" + valValue + "' está fuera de los límites para el tipo de datos asociado.\n" +
				"\n" + "Intervalo permitido: " + "\n" +
				LibText.Bullet() + "Límite Inferior: " + valDataTypeLowerLimit + "\n" +
				LibText.Bullet() + "Límite Superior: " + valDataTypeUpperLimit;
			return RetValue;
		}
		//------------------------------------------------------------
		internal static string DefaultTitle {
			// This static value is shared by every later GeneralMessage call that passes an empty
			// title. Setting it changes the title of all such dialogs across the program.
			get { return mDefaultTitle; }
			set { mDefaultTitle = value; }
		}
		//------------------------------------------------------------
		internal static void ShowInfoAndRefreshOwner(System.Windows.Forms.Form refOwner, string valMessage, string valTitle) {
			// Shows the information box, then repaints the owner form. Any exception from either
			// step is caught and dropped, so the caller always continues.
			try {
				LibMsg.Information(refOwner, valMessage, valTitle);
				refOwner.Refresh();
			} catch {
			}
		}
		//------------------------------------------------------------
		public static void ForeignKeyCanNotBeModified(IWin32Window refOwner, string valRequesterRecordUserName, string valReplayerRecordUserName) {
			LibMsg.Warning(refOwner, valRequesterRecordUserName + " es usado en algún(os) " + valReplayerRecordUserName + "(s). No se puede modificar.");
		}
		//------------------------------------------------------------
		public static void ForeignKeyCanNotBeModified(string valRequesterRecordUserName, string valReplayerRecordUserName, eGender valGender) {
			// Same as the deletion version, but the text ends in "No se puede modificar.", with
			// the gendered article in front.
			LibMsg.Warning(LibText.DemonstrativeArticle(valGender, false, true) + " " + valRequesterRecordUserName + " es usado en algún(os) " + valReplayerRecordUserName + "(s). No se puede modificar.");
		}
		//------------------------------------------------------------
		internal static void PMNoDefaultButton(IWin32Window refOwner, string valMessage, string valProcessTitle) {
			// Shown only in the IDE. It uses LibFrmMessage's programmer look with a single
			// "Aceptar" button instead of a MessageBox.
			if (LibApp.IsRunningFromIde()) {
				LibFrmMessage tmpFrmMessage = new LibFrmMessage();
				tmpFrmMessage.InitLookAndFeelForProgrammerAndShow(refOwner, "Mensaje Programador  -  LEAME!!!", valMessage, valProcessTitle, new string[] { "Aceptar" });
				tmpFrmMessage = null;
			}
		}
		//------------------------------------------------------------
		internal static void PMNoDefaultButton(string valMessage, string valProcessTitle) {
			if (LibApp.IsRunningFromIde()) {
				LibFrmMessage tmpFrmMessage = new LibFrmMessage();
				// Same as the owner overload, but passes null as the owner.
				tmpFrmMessage.InitLookAndFeelForProgrammerAndShow(null, "Mensaje Programador  -  LEAME!!!", valMessage, valProcessTitle, new string[] { "Aceptar" });
				tmpFrmMessage = null;
			}
		}
		//------------------------------------------------------------
		internal static void LibDeprecated (string valNameOldRoutine, string valNameNewRoutine) {
			// Unlike Deprecated, this goes through PMNoDefaultButton, so it uses the custom
			// programmer form and shows no stack trace.
			LibMsg.PMNoDefaultButton("No usar la rutina/función '" + valNameOldRoutine + "', utilizar '" + valNameNewRoutine + "'. " + LibString.CRLF() +
				"Dispondrá de un mes adicional para realizar el ajuste al proceso que la está invocando para que use la nueva rutina, una vez transcurrido este tiempo dicha rutina será eliminada de los métodos públicos de la librería." +
				"" + LibString.CRLF()+ "Gracias por su cooperación!", "RUTINA DEPRECADA");
		}

		//------------------------------------------------------------
		internal static void LibOkMsg(IWin32Window refOwner, string valMessage, string valMsgTitle, string valProcessTitle, System.Drawing.Color valProcessTitleBackColor) {
			// Shows LibFrmMessage's library look with a single "Aceptar" button. The colour is
			// handed to the form together with the process title.
			LibFrmMessage tmpFrmMessage = new LibFrmMessage();
			tmpFrmMessage.InitLookAndFeelForLibAndShow(refOwner, valMsgTitle, valMessage, valProcessTitle, new string[] { "Aceptar" }, valProcessTitleBackColor);
			tmpFrmMessage = null;
		}
		//------------------------------------------------------------
		internal static void LibError(string valMessage, string valTitle) {
			// The Lib* helpers below differ only in the fixed message title and colour they pass
			// to LibOkMsg. They show no owner and appear whether or not the IDE is running.
			LibMsg.LibOkMsg(null, valMessage, "ERROR", valTitle, System.Drawing.Color.DarkRed);
		}
		//------------------------------------------------------------
		internal static void LibInformation(string valMessage, string valTitle) {
			LibMsg.LibOkMsg(null, valMessage, "INFORMACION", valTitle, System.Drawing.Color.Green);
		}
		//------------------------------------------------------------
		internal static void LibWarning(string valMessage, string valTitle) {
			LibMsg.LibOkMsg(null, valMessage, "ADVERTENCIA", valTitle, System.Drawing.Color.DarkKhaki);
		}
		//------------------------------------------------------------
		internal static void LibSuccess(string valMessage, string valTitle) {
			LibMsg.LibOkMsg(null, valMessage, "EXITO", valTitle, System.Drawing.Color.DarkGreen);
		}
		//------------------------------------------------------------
		internal static void LibCodeError(string valMessage, string valCallingClassName) {
			// Appends a warning line to the message and builds the title from the calling class
			// name. It goes through PMNoDefaultButton, so it appears only in the IDE.
			LibMsg.PMNoDefaultButton(valMessage + "\nEste error puede provocarle errores no esperados.", valCallingClassName + " --  ERROR DE CODIFICACION");
		}
		//------------------------------------------------------------
		internal static void NoticeOkMsg(IWin32Window refOwner, string valMessage, string valMsgTitle, string valProcessTitle, System.Drawing.Color valProcessTitleBackColor) {
			// An empty title becomes "IMPORTANTE!!!". DefaultTitle is not consulted on this path.
			if (valMsgTitle.Length == 0) {
				valMsgTitle = "IMPORTANTE!!!";
			}
			LibFrmMessage tmpFrmMessage = new LibFrmMessage();
			tmpFrmMessage.InitLookAndFeelForSpecialInformationAndShow(refOwner, valMsgTitle, valMessage, valProcessTitle, new string[] { "Aceptar" }, valProcessTitleBackColor);
			tmpFrmMessage = null;
		}
		//------------------------------------------------------------
		public static void Notification(string valMessage, string valTitle) {
			// Passes the fixed title "INFORMACION", so the "IMPORTANTE!!!" fallback never applies
			// to notifications.
			LibMsg.NoticeOkMsg(null, valMessage, "INFORMACION", valTitle, System.Drawing.Color.Teal);
		}
		//------------------------------------------------------------

		private static string mDefaultTitle = "";
	}

} // namespace TelneVan.Base
