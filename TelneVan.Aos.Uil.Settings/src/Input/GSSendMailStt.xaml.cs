/*
 * A WPF form for editing an outgoing-mail settings record (SendMailStt) and checking it with a
 * test send. InitializeControl binds the record and its model, then fills the controls through
 * SetFormValuesFromNavigator. SetNavigatorValuesFromForm later copies the controls back into the
 * same record. The Validating handlers on the inputs check values and clear AllowStore. AllowStore
 * becomes true only when the test button's IsValidSettings call succeeds, so callers can use it to
 * gate saving. The handlers share _CurrentInstance, _CurrentModel, Action, AllowStore and the
 * lneTestStatus label, and each of them stops at once while CancelValidations is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Net.Mail;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.UI.WpfControls;
using Media = System.Windows.Media;

namespace TelneVan.Aos.Uil.Settings.Input {
	public partial class GSSendMailStt : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged {

		/// <summary>
		/// Every Validating handler and the test button check this first. While it is true they
		/// return immediately, with no message, no e.Cancel, and no change to AllowStore or the
		/// status label.
		/// </summary>
		private bool _CancelValidations;
		internal bool CancelValidations {
			get { return _CancelValidations; }
			set { _CancelValidations = value; }
		}
		/// <summary>
		/// The operation the form was opened for. InitializeControl uses it to decide whether the
		/// record is cleared before display, and it is passed to the timeout and retry validators.
		/// </summary>
		internal eAccionSR _Action;
		internal eAccionSR Action {
			get { return _Action; }
			set { _Action = value; }
		}
		internal string _ExtendedAction;
		internal string ExtendedAction {
			get { return _ExtendedAction; }
			set { _ExtendedAction = value; }
		}
		internal string _Title;
		internal string Title {
			get { return _Title; }
			private set { _Title = value; }
		}
		/// <summary>
		/// The record the controls are filled from and written back to. InitializeControl casts its
		/// object argument to this type, so an argument of any other type throws
		/// InvalidCastException there.
		/// </summary>
		private TelneVan.Aos.Ccl.Settings.SendMailStt _CurrentInstance;
		internal TelneVan.Aos.Ccl.Settings.SendMailStt CurrentInstance {
			get { return _CurrentInstance; }
			set { _CurrentInstance = value; }
		}
		/// <summary>
		/// Supplies MessageName, used as Title and as the caption of validation messages, and
		/// Clear, used to reset the record when Action is Nuevo.
		/// </summary>
		private TelneVan.Aos.Base.ILibView _CurrentModel;
		internal TelneVan.Aos.Base.ILibView CurrentModel {
			get { return _CurrentModel; }
			set { _CurrentModel = value; }
		}
		/// <summary>
		/// InitializeControl starts this at false, and only a successful test send sets it to true.
		/// Validating on the SMTP server, sender source, host, port, sender address, timeout or
		/// retries sets it back to false through DisableStore. Changing the SSL checkbox or the
		/// password does not reset it.
		/// </summary>
		private bool _AllowStore;
		public bool AllowStore {
			get { return _AllowStore; }
			set { _AllowStore = value; }
		}

		/// <summary>
		/// The handlers are wired before the combos are filled, and the delivery method is
		/// preselected as SMTP before any record is loaded.
		/// </summary>
		public GSSendMailStt() {
			this.InitializeComponent();
			InitializeEvents();
			cmbDeliveryMethod.Fill(LibEnumHelper.GetValuesInEnumeration(typeof(eMecanismoDeEnvioDeCorreo)));
			cmbSmtpServer.Fill(LibEnumHelper.GetValuesInEnumeration(typeof(eServidorSmtp)));
			cmbSenderSource.Fill(LibEnumHelper.GetValuesInEnumeration(typeof(eOrigenRemitenteDeCorreo)));
			cmbDeliveryMethod.SelectedValue = eMecanismoDeEnvioDeCorreo.CorreoSalienteSmtp;
			lneTestStatus.Content = "";
		}

		private string RequiredFields() { return "TimeOut, Nro de reintentos"; }

		internal void ClearControl() {
			LibApiAwp.ClearInputControls(gwMain.Children);
		}

		internal void DisableControl() {
			LibApiAwp.DisableInputControls(gwMain.Children);
		}

		/// <summary>
		/// This must run before the rest of the form is used, because the other members read
		/// _CurrentInstance and _CurrentModel, which stay null until it runs. The result variable
		/// is never changed, so the method always returns true.
		/// </summary>
		internal bool InitializeControl(object initInstance, ILibView initModel, eAccionSR initAction, string initExtendedAction) {
			bool result = true;
			_CurrentInstance = (TelneVan.Aos.Ccl.Settings.SendMailStt)initInstance;
			_CurrentModel = initModel;
			Title = initModel.MessageName;
			Action = initAction;
			ExtendedAction = initExtendedAction;

			LibApiAwp.DisableAllFieldsIfActionIn(gwMain.Children, (int)Action, new int[] { (int)eAccionSR.Nuevo, (int)eAccionSR.Afiche });

			// For Nuevo, the record is cleared through the model before display, so a new entry
			// shows whatever Clear leaves in it. Every other action shows the record unchanged.
			if(Action == eAccionSR.Nuevo) {
				SetFormValuesFromNavigator(true);
			} else {
				SetFormValuesFromNavigator(false);
			}
			// This must follow the value loading. Its call to SetSenderSourceSettings blanks the
			// password box, and the method then sets the password again from the record.
			SetLookAndFeelForCurrentRecord();
			// The status label, the delivery method combo and the explanation box all start hidden
			// or locked. This holds even though SetSenderSourceSettings has already written text
			// into the explanation box.
			AllowStore = false;
			this.lneTestStatus.Visibility = Visibility.Hidden;
			cmbDeliveryMethod.IsEnabled = false;
			rtbExplicacionUsoCuentaConfiable.Visibility = Visibility.Hidden;

			return result;
		}

		private void SetLookAndFeelForCurrentRecord() {
			switch(this.Action) {
				case eAccionSR.Nuevo:
				case eAccionSR.Modificar:
				case eAccionSR.Borrar:
				case eAccionSR.Imprimir:
				case eAccionSR.Duplicar:
				case eAccionSR.Afiche:
				case eAccionSR.Desbloquear:
				default:
					break;
			}
			SetSenderSourceSettings();
			// SetSenderSourceSettings clears pswSenderPtp as a side effect, so this assignment
			// must come after it to restore the stored value.
			pswSenderPtp.Password = _CurrentInstance.SenderPtp;
		}

		/// <summary>
		/// Copies every control back into the record. The SMTP server enum is taken from the combo
		/// here, while on load it is derived from Host. The .Value reads on IsChecked require the
		/// checkboxes to hold true or false, not null.
		/// </summary>
		internal void SetNavigatorValuesFromForm() {
			_CurrentInstance.DeliveryMethodAsEnum = (eMecanismoDeEnvioDeCorreo)this.cmbDeliveryMethod.SelectedItemToInt();
			_CurrentInstance.SmtpServerAsEnum = (eServidorSmtp)this.cmbSmtpServer.SelectedItemToInt();
			_CurrentInstance.Host = this.txtHost.Text;
			_CurrentInstance.Port = this.txtPort.Text;
			_CurrentInstance.UseSSLTLSAsBool = this.chkUseSSLTLS.IsChecked.Value;
			_CurrentInstance.SenderSourceAsEnum = (eOrigenRemitenteDeCorreo)this.cmbSenderSource.SelectedItemToInt();
			// The address and password are kept only for the two account-based sender sources. For
			// any other source both are stored as empty strings, whatever the hidden fields still
			// contain.
			if(_CurrentInstance.SenderSourceAsEnum == eOrigenRemitenteDeCorreo.CuentaDeConfianza || _CurrentInstance.SenderSourceAsEnum == eOrigenRemitenteDeCorreo.CuentaPersonalActualUsuario) {
				_CurrentInstance.SenderAddress = this.txtSenderAddress.Text;
				_CurrentInstance.SenderPtp = this.pswSenderPtp.Password;
			} else {
				_CurrentInstance.SenderAddress = string.Empty;
				_CurrentInstance.SenderPtp = string.Empty;
			}
			_CurrentInstance.DeseaGuardarLaclaveAsBool = this.chkDeseaGuardarLaclave.IsChecked.Value;
			_CurrentInstance.ReceiveCopyAsBool = this.chkReceiveCopy.IsChecked.Value;
			// The numeric controls hold decimal values. LibConvert.ToInt turns them back into the
			// record's integer TimeOut and Retries.
			_CurrentInstance.TimeOut = LibConvert.ToInt(this.txtTimeOut.Value);
			_CurrentInstance.Retries = LibConvert.ToInt(this.txtRetries.Value);
		}

		/// <summary>
		/// When valClearRecord is true, the model resets the record first. ClearControl then
		/// empties every input in gwMain, so no value from a previous record survives a field that
		/// the refill does not set.
		/// </summary>
		internal void SetFormValuesFromNavigator(bool valClearRecord) {
			if(valClearRecord) {
				_CurrentModel.Clear(_CurrentInstance);
			}
			ClearControl();
			this.cmbDeliveryMethod.SelectItem(_CurrentInstance.DeliveryMethodAsEnum);
			// The SMTP server combo has no stored value of its own. It is inferred from the
			// record's Host by SetSmtpServerFormValueFromNavigator.
			SetSmtpServerFormValueFromNavigator();
			this.txtHost.Text = _CurrentInstance.Host;
			this.txtPort.Text = _CurrentInstance.Port;
			this.chkUseSSLTLS.IsChecked = (_CurrentInstance.UseSSLTLSAsBool);
			this.cmbSenderSource.SelectItem(_CurrentInstance.SenderSourceAsEnum);
			this.txtSenderAddress.Text = _CurrentInstance.SenderAddress;
			this.pswSenderPtp.Password = _CurrentInstance.SenderPtp;
			this.chkDeseaGuardarLaclave.IsChecked = (_CurrentInstance.DeseaGuardarLaclaveAsBool);
			this.chkReceiveCopy.IsChecked = (_CurrentInstance.ReceiveCopyAsBool);
			this.txtTimeOut.Value = (decimal)_CurrentInstance.TimeOut;
			this.txtRetries.Value = (decimal)_CurrentInstance.Retries;
			RealizaLosCalculos();
		}

		private void InitializeEvents() {
			this.cmbDeliveryMethod.Validating += cmbDeliveryMethod_Validating;
			this.cmbSmtpServer.Validating += cmbSmtpServer_Validating;
			this.cmbSenderSource.Validating += cmbSenderSource_Validating;
			this.txtTimeOut.Validating += txtTimeOut_Validating;
			this.txtRetries.Validating += txtRetries_Validating;
			this.btnSendMailTest.Click += btnSendMailTest_Click;
			this.txtSenderAddress.Validating += txtSenderAddress_Validating;
			this.txtHost.Validating += txtHost_Validating;
			this.txtPort.Validating += txtPort_Validating;
		}

		/// <summary>
		/// Every handler follows the same pattern. A CyretraException is shown with the form's
		/// Title, any other exception is shown without it, and AccessViolationException is rethrown
		/// instead of being shown.
		/// </summary>
		private void cmbDeliveryMethod_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				cmbDeliveryMethod.ValidateTextInCombo();
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(ex);
			}
		}

		private void cmbSmtpServer_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				// Choosing a server first overwrites host, port and SSL with the recommended
				// values. After the combo text is checked, AllowStore is cleared and a blue
				// reminder to run the test is shown.
				SetSMTPRecomendedSettings();
				cmbSmtpServer.ValidateTextInCombo();
				DisableStore(true);
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(ex);
			}
		}

		private void cmbSenderSource_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				// Refreshes the credentials group, the explanation text and the address label for
				// the new source. Like the SMTP combo, it then clears AllowStore and shows the
				// reminder.
				SetSenderSourceSettings();
				cmbSenderSource.ValidateTextInCombo();
				DisableStore(true);
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(ex);
			}
		}

		private void txtTimeOut_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				// A new LibSendMailSttIpl is created for each check. DisableStore(false) runs
				// before the check, so even a valid value hides the label and clears AllowStore.
				// On failure, the validator's Information text is shown and the event is
				// cancelled.
				LibSendMailSttIpl senderIpl = new LibSendMailSttIpl();
				DisableStore(false);
				if(!senderIpl.IsValidTimeOut(Action, LibConvert.ToInt(txtTimeOut.Value), true)) {
					LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), senderIpl.Information.ToString(), _CurrentModel.MessageName);
					e.Cancel = true;
				}
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(ex);
			}
		}

		private void txtRetries_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				// Same flow as the timeout check, using IsValidRetries on the retries value.
				LibSendMailSttIpl senderIpl = new LibSendMailSttIpl();
				DisableStore(false);
				if(!senderIpl.IsValidRetries(Action, LibConvert.ToInt(txtRetries.Value), true)) {
					LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), senderIpl.Information.ToString(), _CurrentModel.MessageName);
					e.Cancel = true;
				}
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(ex);
			}
		}


		private void RealizaLosCalculos() {
			switch(this.Action) {
				case eAccionSR.Solo_Lectura:
				case eAccionSR.Borrar:
				case eAccionSR.Imprimir:
				case eAccionSR.Nuevo:
				case eAccionSR.Modificar:
					break;
				case eAccionSR.Duplicar:
				case eAccionSR.Desbloquear:
				case eAccionSR.Afiche:
				default:
					break;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name) {
			PropertyChangedEventHandler handler = PropertyChanged;
			if(handler != null) {
				handler(this, new PropertyChangedEventArgs(name));
			}
		}

		/// <summary>
		/// For a named server, the enum's description is passed to DatosDeConfiguracionSMTP. The
		/// returned XML is re-parsed, and row 0's host, Puerto and UsaSSL values are read, with ""
		/// for any missing value. UsaSSL goes through SNToBool. If no XML comes back, the three
		/// fields are left as they were. NoEspecificado and SelecciónManual instead blank host and
		/// port and uncheck SSL.
		/// </summary>
		private void SetSMTPRecomendedSettings() {
			LibSendMailSttIpl senderIpl = new LibSendMailSttIpl();
			if(cmbSmtpServer.SelectedItemToInt() != (int)eServidorSmtp.NoEspecificado && cmbSmtpServer.SelectedItemToInt() != (int)eServidorSmtp.SelecciónManual) {
				string valInForm = LibEnumHelper.GetDescription((eServidorSmtp)cmbSmtpServer.SelectedItemToInt());
				System.Xml.Linq.XElement xSmtpSettings = senderIpl.DatosDeConfiguracionSMTP(valInForm);
				if(xSmtpSettings != null) {
					LibXmlDataParse xmlSmtpSettings = new LibXmlDataParse(LibXml.CreateXmlDocument(LibXml.CreateXmlReader(xSmtpSettings.ToString())));
					txtHost.Text = xmlSmtpSettings.GetString(0, "host", "");
					txtPort.Text = xmlSmtpSettings.GetString(0, "Puerto", "");
					chkUseSSLTLS.IsChecked = LibConvert.SNToBool(xmlSmtpSettings.GetString(0, "UsaSSL", ""));
				}
			} else {
				txtHost.Text = "";
				txtPort.Text = "";
				chkUseSSLTLS.IsChecked = false;
			}
		}

		/// <summary>
		/// The password box is blanked on every call. The credentials group is visible only for
		/// CuentaPersonalActualUsuario and CuentaDeConfianza. The address label reads "Usuario" for
		/// CuentaDeConfianza and "Correo" for every other source.
		/// </summary>
		private void SetSenderSourceSettings() {
			pswSenderPtp.Password = "";
			SetTextRtbExplicacion();
			if(cmbSenderSource.SelectedItemToInt() == (int)eOrigenRemitenteDeCorreo.CuentaPersonalActualUsuario || cmbSenderSource.SelectedItemToInt() == (int)eOrigenRemitenteDeCorreo.CuentaDeConfianza) {
				groupCredenciales.Visibility = Visibility.Visible;
			} else {
				groupCredenciales.Visibility = Visibility.Hidden;
			}
			if(cmbSenderSource.SelectedItemToInt() == (int)eOrigenRemitenteDeCorreo.CuentaDeConfianza) {
				lblSenderAddress.Content = "Usuario";
			} else {
				lblSenderAddress.Content = "Correo";
			}
		}

		/// <summary>
		/// The status label is made visible first, then CanDoTest gates the send. The result of
		/// IsValidSettings becomes AllowStore. Port and timeout are parsed from control text with
		/// LibConvert.ToInt, and the last argument is true only for CuentaDeConfianza.
		/// </summary>
		private void btnSendMailTest_Click(object sender, RoutedEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				this.lneTestStatus.Visibility = Visibility.Visible;
				string errorMessage;
				if(CanDoTest()) {
					LibSendMailSttIpl senderIpl = new LibSendMailSttIpl();
					try {
						AllowStore = senderIpl.IsValidSettings(
							cmbDeliveryMethod.SelectedItemToString(),
							txtSenderAddress.Text,
							"Validación de configuración de envío de correo desde  " + LibDefGen.ProgramInfo.ProgramName,
							txtHost.Text,
							LibConvert.ToInt(txtPort.Text),
							pswSenderPtp.Password,
							chkUseSSLTLS.IsChecked.Value,
							LibConvert.ToInt(txtTimeOut.Text),
							cmbSenderSource.SelectedItemToInt() == (int)eOrigenRemitenteDeCorreo.CuentaDeConfianza);
					} catch(SmtpException ex) {
						// An SMTP failure clears AllowStore and maps the status code to an English
						// explanation appended to the exception message. A code not listed leaves
						// the explanation empty. Any other exception from IsValidSettings goes to
						// the outer catches, which skip the status update below and leave
						// AllowStore as it was.
						AllowStore = false;
						errorMessage = string.Empty;
						switch(ex.StatusCode) {
							case SmtpStatusCode.ExceededStorageAllocation: errorMessage = "The message is too large to be stored in the destination mailbox."; break;
							case SmtpStatusCode.CannotVerifyUserWillAttemptDelivery: errorMessage = "The specified user is not local, but the receiving SMTP service accepted the message and attempted to deliver it"; break;
							case SmtpStatusCode.MailboxBusy: errorMessage = "The destination mailbox is in use."; break;
							case SmtpStatusCode.GeneralFailure: errorMessage = "The transaction could not occur. You receive this error when the specified SMTP host cannot be found"; break;
							case SmtpStatusCode.BadCommandSequence: errorMessage = "The commands were sent in the incorrect sequence"; break;
							case SmtpStatusCode.HelpMessage: errorMessage = "A Help message was returned by the service."; break;
							case SmtpStatusCode.InsufficientStorage: errorMessage = "The SMTP service does not have sufficient storage to complete the request"; break;
							case SmtpStatusCode.ClientNotPermitted: errorMessage = "The client was not authenticated or is not allowed to send mail using the specified SMTP host"; break;
							case SmtpStatusCode.Ok: errorMessage = "The email was successfully sent to the SMTP service"; break;
							case SmtpStatusCode.CommandNotImplemented: errorMessage = "The SMTP service does not implement the specified command."; break;
							case SmtpStatusCode.ServiceClosingTransmissionChannel: errorMessage = "The SMTP service is closing the transmission channel."; break;
							case SmtpStatusCode.CommandParameterNotImplemented: errorMessage = "The SMTP service does not implement the specified command parameter."; break;
							case SmtpStatusCode.ServiceReady: errorMessage = "The SMTP service is ready."; break;
							case SmtpStatusCode.LocalErrorInProcessing: errorMessage = "The SMTP service cannot complete the request. This error can occur if the client's IP address cannot be resolved (that is, a reverse lookup failed). You can also receive this error if the client domain has been identified as an open relay or source for unsolicited e-mail (spam)"; break;
							case SmtpStatusCode.CommandUnrecognized: errorMessage = "The SMTP service does not recognize the specified command."; break;
							case SmtpStatusCode.MailboxUnavailable: errorMessage = "The destination mailbox was not found or could not be accessed."; break;
							case SmtpStatusCode.ServiceNotAvailable: errorMessage = "The SMTP service is not available; the server is closing the transmission channel."; break;
							case SmtpStatusCode.UserNotLocalWillForward: errorMessage = "The user mailbox is not located on the receiving server; the server forwards the e-mail"; break;
							case SmtpStatusCode.MailboxNameNotAllowed: errorMessage = "The syntax used to specify the destination mailbox is incorrect."; break;
							case SmtpStatusCode.StartMailInput: errorMessage = "The SMTP service is ready to receive the e-mail content."; break;
							case SmtpStatusCode.SyntaxError: errorMessage = "The syntax used to specify a command or parameter is incorrect."; break;
							case SmtpStatusCode.SystemStatus: errorMessage = "A system status or system Help reply."; break;
							case SmtpStatusCode.TransactionFailed: errorMessage = "The transaction failed."; break;
							case SmtpStatusCode.UserNotLocalTryAlternatePath: errorMessage = "The user mailbox is not located on the receiving server. You should resend using the supplied address information."; break;
							case SmtpStatusCode.MustIssueStartTlsFirst: errorMessage = "The SMTP server is configured to accept only TLS connections, and the SMTP client is attempting to connect by using a non-TLS connection. The solution is for the user to set EnableSsl=true on the SMTP Client"; break;
						}
						LibNotifier.Error(null, ex.Message + Environment.NewLine + errorMessage, "Error ejecutando prueba de envío");
					}
					// Reached after a normal return or an SmtpException. The label turns green on
					// success and red on failure.
					if(AllowStore) {
						this.lneTestStatus.Content = "Prueba de Configuración Exitosa. ";
						this.lneTestStatus.Foreground = Media.Brushes.Green;
					} else {
						this.lneTestStatus.Content = "Fallo la prueba de configuración";
						this.lneTestStatus.Foreground = Media.Brushes.Red;
					}
				} else {
					// CanDoTest failed, so no send is attempted. Storing is blocked and the red
					// missing-data message is shown instead.
					AllowStore = false;
					this.lneTestStatus.Content = "Faltan datos para realizar la prueba de configuración";
					this.lneTestStatus.Foreground = Media.Brushes.Red;
				}
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(ex);
			}
		}

		/// <summary>
		/// Always clears AllowStore. The combo handlers pass true to show the blue reminder. The
		/// text and number handlers pass false, which hides the label and with it any earlier test
		/// result.
		/// </summary>
		private void DisableStore(bool valShowLabel) {
			AllowStore = false;
			if(valShowLabel) {
				this.lneTestStatus.Content = "Recuerde probar la configuración";
				this.lneTestStatus.Foreground = Media.Brushes.Blue;
				this.lneTestStatus.Visibility = Visibility.Visible;
			} else {
				this.lneTestStatus.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Returns false when the sender source is NoEspecificado or when host or port is empty.
		/// CuentaPersonalActualUsuario also needs a non-empty address and password. Every other
		/// source passes on host and port alone. For example, CuentaDeConfianza with host and port
		/// filled but an empty user name returns true.
		/// </summary>
		private bool CanDoTest() {
			bool result = true;
			if(cmbSenderSource.SelectedItemToInt() == (int)eOrigenRemitenteDeCorreo.NoEspecificado) {
				return false;
			}
			if(LibString.IsNullOrEmpty(txtHost.Text) || LibString.IsNullOrEmpty(txtPort.Text)) {
				return false;
			}
			if(cmbSenderSource.SelectedItemToInt() == (int)eOrigenRemitenteDeCorreo.CuentaPersonalActualUsuario) {
				return !LibString.IsNullOrEmpty(txtSenderAddress.Text) && !LibString.IsNullOrEmpty(pswSenderPtp.Password);
			}
			return result;
		}

		private void txtSenderAddress_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				DisableStore(false);
				LibSendMailSttIpl senderIpl = new LibSendMailSttIpl();
				// The email format is checked only for CuentaPersonalActualUsuario. For
				// CuentaDeConfianza the same field is labelled "Usuario", so it is not held to an
				// email format.
				if(cmbSenderSource.SelectedItemToInt() == (int)eOrigenRemitenteDeCorreo.CuentaPersonalActualUsuario && !senderIpl.IsValidEmailAddress(txtSenderAddress.Text)) {
					LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), "Correo con formato inválido ", _CurrentModel.MessageName);
					e.Cancel = true;
				}
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(ex);
			}
		}

		/// <summary>
		/// Editing host or port only invalidates the last test: AllowStore is cleared and the
		/// status label is hidden. No value check is made.
		/// </summary>
		private void txtHost_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				DisableStore(false);
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(ex);
			}
		}

		private void txtPort_Validating(object sender, CancelEventArgs e) {
			try {
				if(CancelValidations) {
					return;
				}
				DisableStore(false);
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(ex);
			}
		}

		/// <summary>
		/// Explanation text is set only for CuentaDeConfianza and CuentaPersonalDeCadaUsuario.
		/// Every other source sets it to an empty string.
		/// </summary>
		private void SetTextRtbExplicacion() {
			eOrigenRemitenteDeCorreo senderSource = (eOrigenRemitenteDeCorreo)cmbSenderSource.SelectedItemToInt();
			string value = string.Empty;
			if(senderSource == eOrigenRemitenteDeCorreo.CuentaDeConfianza) {
				value = "Con esta configuración el sistema enviara el correo electrónico a nombre del correo almacenado en la ficha del usuario utilizando las credenciales de la cuenta de confianza";
			} else if(senderSource == eOrigenRemitenteDeCorreo.CuentaPersonalDeCadaUsuario) {
				value = "Con esta configuración, a todos los usuarios se les debe asignar en la ficha una cuenta de correo del mismo proveedor que se configure aquí.";
			}
			rtbExplicacionUsoCuentaConfiable.Text = value;
		}

		/// <summary>
		/// The server choice is inferred from the stored host. An empty host gives NoEspecificado.
		/// Otherwise "gmail", "yahoo" and "live" are tested in that order, and the first one found
		/// in the host picks Gmail, Yahoo or Outlook. For example, a host containing "live" but
		/// neither of the other two picks Outlook. Any other host falls back to SelecciónManual.
		/// </summary>
		private void SetSmtpServerFormValueFromNavigator() {
			eServidorSmtp value = eServidorSmtp.SelecciónManual;
			if(LibString.IsNullOrEmpty(_CurrentInstance.Host)) {
				value = eServidorSmtp.NoEspecificado;
			} else if(LibString.S1IsInS2("gmail", _CurrentInstance.Host)) {
				value = eServidorSmtp.Gmail;
			} else if(LibString.S1IsInS2("yahoo", _CurrentInstance.Host)) {
				value = eServidorSmtp.Yahoo;
			} else if(LibString.S1IsInS2("live", _CurrentInstance.Host)) {
				value = eServidorSmtp.Outlook;
			}
			cmbSmtpServer.SelectItem(value);
		}
	}
}
