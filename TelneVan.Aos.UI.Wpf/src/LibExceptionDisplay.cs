/*
 * Routes each exception to a suitable kind of message and supplies program details to the full
 * error window. Show(Exception, ...) is the main entry point. Errors that LibExceptionMng treats
 * as controlled become a short notifier message. Controlled CyretraException types go to the
 * overload that switches on ExceptionManagementType. Programmer exceptions appear only when
 * running from the IDE, and all other exceptions open LibFrmExceptionMsg as a modal dialog. Access
 * violations are logged to the event log and thrown again rather than shown.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.UI.Wpf {
	/// <summary>
	/// Esta clase administra y decide los tipos y estilos de mensajes.
	/// Muestra mensajes de error.
	/// </summary>
	public partial class LibExceptionDisplay {
		// Variables miembros
		static private string mCurrentCompanyName = "";
		/// <summary>
		/// Static caches shared by all calls. Each stays empty until its property below finds a
		/// non-empty value, and is then reused without asking again.
		/// </summary>
		static private string mProgramName = "";
		static private string mProgramVersion = "";
		static private string mDataBaseVersion = "";
		static private string mCurrentRegSett = "";
		static private string mProgramInitials = "";

		#region Constructor

		// Constructor
		private LibExceptionDisplay() {
		} // Fin constructor
		#endregion

		#region Propiedades

		/// <summary>
		/// The company name is not loaded from ProgramInfo like the other details. It stays empty
		/// until a caller assigns it, and is passed unchanged to each unhandled-error window.
		/// </summary>
		static public string CurrentCompanyName {
			get {
				return mCurrentCompanyName;
			}
			set {
				mCurrentCompanyName = value;
			}
		}

		static private string ProgramName {
			get {
				// The name is loaded only while the cache is empty and ProgramInfo exists. While
				// ProgramInfo is null, empty is returned and the lookup is retried on the next
				// read. The version and initials properties follow the same rule.
				if (string.IsNullOrEmpty(mProgramName) && LibDefGen.ProgramInfo != null) {
					mProgramName = LibDefGen.ProgramInfo.ProgramName;
				}
				return mProgramName;
			}
		}

		static private string ProgramVersion {
			get {
				if (string.IsNullOrEmpty(mProgramVersion) && LibDefGen.ProgramInfo != null) {
					mProgramVersion = LibDefGen.ProgramInfo.ProgramVersion;
				}
				return mProgramVersion;
			}
		}

		static private string DataBaseVersion {
			get {
				if (string.IsNullOrEmpty(mDataBaseVersion) && LibDefGen.ProgramInfo != null) {
					mDataBaseVersion = LibDefGen.ProgramInfo.DataBaseVersion;
				}
				return mDataBaseVersion;
			}
		}

		static private string CurrentRegSett {
			get {
				if(string.IsNullOrEmpty(mCurrentRegSett)) {
					// This cache has no ProgramInfo guard, so LibApp is asked on every read until
					// it returns a non-empty string.
					mCurrentRegSett = LibApp.CurrentRegionalSettings();
				}
				return mCurrentRegSett;
			}
		}
		
		static private string ProgramInitials {
			get {
				if (string.IsNullOrEmpty(mProgramInitials) && LibDefGen.ProgramInfo != null) {
					mProgramInitials = LibDefGen.ProgramInfo.ProgramInitials;
				}
				return mProgramInitials;
			}
		}
		#endregion //Propiedades

		/// <summary>
		/// The order of checks matters: controlled per LibExceptionMng, then access violation, then
		/// controlled CyretraException, then programmer exception, then anything else. A
		/// CyretraException that LibExceptionMng already treats as controlled never reaches the
		/// ExceptionManagementType switch.
		/// </summary>
		static public void Show(Exception valException, string valRecordUserName, string valAdditionalInfo) {
			string vMessageTitle = "";
			if (LibExceptionMng.IsControlledError(valException)) {
				string vWindowTitle;
				vMessageTitle = LibExceptionMng.FriendlyMessage(valException, out vWindowTitle);
				// The friendly text goes in as the message, valRecordUserName fills the
				// message-title parameter, and the window title comes from FriendlyMessage's out
				// value.
				ShowControlledError(valException, vMessageTitle, valRecordUserName, false, vWindowTitle);
			} else {
				if (valException is AccessViolationException) {
					if (valException.InnerException != null) {
						// Si el error es un Acces Violation voy al eventLog para saber que ocurrió.
						LibExceptionMng.AddErrorInEventLog(ProgramName, ProgramVersion, valException.InnerException.Message);
						// Logging comes before the throw, so the event-log entry exists even if
						// nothing upstream catches the exception. When an inner exception exists,
						// it is the one logged and rethrown.
						throw valException.InnerException;
					} else {
						// Si el error es un Acces Violation voy al eventLog para saber que ocurrió.
						LibExceptionMng.AddErrorInEventLog(ProgramName, ProgramVersion, valException.Message);
						throw valException;
					}
				} else {
					if (IsControlledCyretraException(valException)) {
						// An empty title is passed, so the switch in that overload picks its
						// default title, such as "Alerta" for Controlled.
						Show(valException as CyretraException, "");
					} else {
						if (valException is ProgrammerException || valException is ProgrammerMissingCodeException) {
							ShowProgrammer(valException, valRecordUserName);
						} else {
							ShowNonControlledError(valException, valRecordUserName, false, valAdditionalInfo);
						}
					}
				}
			}
		}
		static public void Show(Exception valException) {
			Show(valException, "", "");
		}
		static public void Show(Exception valException, string valRecordUserName) {
			Show(valException, valRecordUserName, "");
		}

		/// <summary>
		/// Este método es llamado para desplegar excepciones NO CONTROLADAS.
		/// </summary>
		/// <param name="valException"></param>
		static private void ShowNonControlledError(Exception valException, string valRecordUserName, bool valDisplayWithLookForProgrammer, string valAdditionalInfo) {
			// Besides the exception itself, the window receives its message, type name and stack
			// trace, plus whatever SQL text LibExceptionMng.LastSql holds at display time.
			LibFrmExceptionMsg vfrmExceptionMsg = new LibFrmExceptionMsg(valException, valException.Message,
																		 valException.GetType().ToString(), valException.StackTrace, LibExceptionMng.LastSql,
																		 valAdditionalInfo, valRecordUserName);
			vfrmExceptionMsg.SetInfoOfProgram(CurrentCompanyName, ProgramName, ProgramVersion, DataBaseVersion, ProgramInitials);
			vfrmExceptionMsg.CurrentRegSettings = CurrentRegSett;
			// The CadetBlue background marks a programmer error. It applies when ShowProgrammer
			// passes true or when the exception is a ProgrammerException.
			if (valDisplayWithLookForProgrammer || valException is ProgrammerException) {
				vfrmExceptionMsg.Background = Brushes.CadetBlue;
			}
			// ShowDialog blocks until the user closes the window, so Show returns only after the
			// error is dismissed.
			vfrmExceptionMsg.ShowDialog();
			vfrmExceptionMsg = null;
		}

		static internal void ShowControlledError(Exception valException, string valFriendlyMessage, string valMessageTitle, bool valDisplayWithLookForProgrammer, string valWindowTitle) {
			LibNotifier.ControlledError(valFriendlyMessage, eMessageImage.imControlledError, valMessageTitle, valWindowTitle);
		}

		static public void ShowControlledError(Exception valException, string valFriendlyMessage) {
			// "Advertencia" serves as both the message title and the window title.
			ShowControlledError(valException, valFriendlyMessage, "Advertencia", false, "Advertencia");
		}

		static public void ShowControlledError(Exception valException, string valFriendlyMessage, string valTitle) {
			ShowControlledError(valException, valFriendlyMessage, valTitle, false, valTitle);
		}
				
		/// <summary>
		/// Este método es llamado para desplegar programmer exceptions.
		/// Esto es, manejo exclusivamente aquellas excepciones de error de programador
		/// que ocurren en ambiente de desarrollo.
		/// </summary>
		/// <param name="valException"></param>
		static public void ShowProgrammer(Exception valException, string valRecordUserName) {
			string vMessageTitle = "";
			// Outside the IDE nothing is displayed. Inside it, controlled errors use the notifier
			// and the rest use the CadetBlue full window through the true flag.
			if (LibApp.IsRunningFromIde()){
				if (LibExceptionMng.IsControlledError(valException)) {
					string vWindowTitle;
					vMessageTitle = LibExceptionMng.FriendlyMessage(valException, out vWindowTitle);
					ShowControlledError(valException, vMessageTitle, valRecordUserName, true, vWindowTitle);
				} else {
					ShowNonControlledError(valException, valRecordUserName, true, "");
				}
			}
		}

		/// <summary>
		/// Este método es llamado para desplegar excepciones controladas.
		/// Los mensajes que se desplegan son aquellos controlados, es decir,
		/// la aplicación tiene de manera explícita control de ellos.
		/// </summary>
		/// <param name="valCyretraException"></param>
		static public void Show(CyretraException valCyretraException, Window refOwner, string valTitle) {
			// When no title is given, each controlled type gets its own default: "Alerta" for
			// Controlled and ControlledClist, "Validación" for ControlledValidation. Only
			// Controlled and ControlledValidation pass refOwner to the notifier.
			switch (valCyretraException.ExceptionManagementType) {
				case eExceptionManagementType.Controlled:
					if(string.IsNullOrEmpty(valTitle)) {
						valTitle = "Alerta";
					}
					LibNotifier.Alert(refOwner, valCyretraException.Message, valTitle);
					break;
				case eExceptionManagementType.ControlledClist:
					if(string.IsNullOrEmpty(valTitle)) {
						valTitle = "Alerta";
					}
					ShowControlledError(valCyretraException, valCyretraException.Message, valTitle);
					break;
				case eExceptionManagementType.ControlledValidation:
					if(string.IsNullOrEmpty(valTitle)) {
						valTitle = "Validación";
					}
					LibNotifier.ValidationError(refOwner, valCyretraException.Message, valTitle);
					break;

				default:
					// Other types go back through Show(Exception). IsControlledCyretraException
					// returns false for them, so control cannot loop back here. They end on the
					// programmer or unhandled path unless LibExceptionMng calls them controlled.
					Show(valCyretraException);
					break;
			}
		}

		static public void Show(CyretraException valCyretraException, string valTitle) {
			Show(valCyretraException, null, valTitle);
		}

		/// <summary>
		/// InvokeErrorMsgWindow runs on a new STA thread, the apartment WPF windows require. Join
		/// blocks the caller until that thread ends. Only the exception and owner carry real
		/// values; the other fields are empty or false.
		/// </summary>
		static public void ShowSTA(Exception valException, Window refOwner) {
			ThreadErrorData vThreadErrorData = new ThreadErrorData();
			vThreadErrorData._Exception = valException;
			vThreadErrorData._Owner = refOwner;
			vThreadErrorData._RecordUserName = "";
			vThreadErrorData._AdditionalInfo = "";
			vThreadErrorData._Title = "";
			vThreadErrorData._LastSql = "";
			vThreadErrorData._DisplayWithLookForProgrammer = false;
			Thread vThreadErrorHandling = new Thread(new ParameterizedThreadStart(InvokeErrorMsgWindow));
			vThreadErrorHandling.SetApartmentState(ApartmentState.STA);
			vThreadErrorHandling.Name = "Error en Proceso";
			vThreadErrorHandling.Start(vThreadErrorData);
			vThreadErrorHandling.Join();
		}
		
		/// <summary>
		/// Returns true only for a CyretraException of type Controlled, ControlledClist or
		/// ControlledValidation. Null and every other exception give false.
		/// </summary>
		static private bool IsControlledCyretraException(Exception valException) {
			bool vResult = false;
			CyretraException vCyretraException = valException as CyretraException;
			if (vCyretraException != null) {
				vResult = vCyretraException.ExceptionManagementType == eExceptionManagementType.Controlled ||
						  vCyretraException.ExceptionManagementType == eExceptionManagementType.ControlledClist ||
						  vCyretraException.ExceptionManagementType == eExceptionManagementType.ControlledValidation;
			}
			return vResult;
		}
	} // LibExceptionDisplay

	/// <summary>
	/// Bundles the data into one object, because ParameterizedThreadStart passes a single argument
	/// to the thread.
	/// </summary>
	internal class ThreadErrorData {
		public Exception _Exception;
		public string _RecordUserName;
		public string _AdditionalInfo;
		public Window _Owner;
		public string _Title;
		public string _LastSql;
		public bool _DisplayWithLookForProgrammer;
	}
} // TelneVan.Aos.UI.Wpf
