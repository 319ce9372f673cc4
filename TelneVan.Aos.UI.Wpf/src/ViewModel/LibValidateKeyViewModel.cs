/*
 * Backs the special-key dialog. It shows a random serial, asks the user to phone support and enter
 * a key, and checks that key against the serial. ValidateKeyCommand, reached through the ribbon's
 * Continuar button, stays disabled while Key is blank. A valid key sets AllowRequest and
 * DialogResult and then raises the close request, which LibValidateKeyView answers by closing; the
 * caller reads AllowRequest afterwards. A wrong key shows an error and leaves the dialog open for
 * another try.
 */
using System;
using System.Text;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using static TelneVan.Aos.UI.Mvvm.Messaging.LibMessages;
using TelneVan.Aos.UI.Mvvm.Ribbon;

namespace TelneVan.Aos.UI.Wpf.ViewModel {
	public class LibValidateKeyViewModel :LibGenericViewModel {
		#region Constants
		public const string RandomSerialPropertyName = "RandomSerial";
		public const string InformationPropertyName = "Information";
		public const string ProcessRequesterPropertyName = "ProcessRequester";
		public const string CountryPropertyName = "Country";
		public const string KeyPropertyName = "Key";
		public const string AllowRequestPropertyName = "AllowRequest";
		#endregion //Constants
		#region Class Members Declarations
		/// <summary>
		/// Serial shown to the user, set in InitializeLookAndFeel; the entered key is checked
		/// against this string.
		/// </summary>
		string	_RandomSerial;
		string	_ProcessRequester;
		string	_Country;
		string	_Key;
		bool	_AllowRequest;
		#endregion //Class Members Declarations
		#region Constructors & Destructor
		public LibValidateKeyViewModel(string initProcessRequester, string initCountry) {
			ProcessRequester = initProcessRequester;
			Country = initCountry;
		}
		#endregion //Constructors & Destructor
		#region Overrides

		public override string ModuleName {
			get { return "Validar Clave Especial"; }
		}
		#endregion
		#region Public Properties
		public string RandomSerial {
			get {
				return _RandomSerial;
			}
			private set {
				if (_RandomSerial != value) {
					_RandomSerial = value;
					RaisePropertyChanged(RandomSerialPropertyName);
				}
			}
		}
		public string Key {
			get { return _Key; }
			set {
				if (_Key != value) {
					_Key = value;
					RaisePropertyChanged(KeyPropertyName);
					// Re-queries CanExecuteValidateKey so the Continuar button enables as soon as
					// the key is non-blank; this needs ValidateKeyCommand to exist already.
					ValidateKeyCommand.RaiseCanExecuteChanged();
				}
			}
		}
		public string Information {
			get {
				// Both values feed the message, so it stays empty until requester and country are
				// set; their setters raise Information's change for that reason.
				if (!string.IsNullOrWhiteSpace(ProcessRequester) &&
					!string.IsNullOrWhiteSpace(Country)) {

					StringBuilder informationMessage = new StringBuilder();
					informationMessage.AppendFormat("Usted acaba de solicitar la ejecución de \"{0}\".\n", ProcessRequester);
					informationMessage.AppendFormat("Llame a {0} al {1} e indique el serial que aparece en la pantalla",
						LibDefGen.CyretraName(), LibDefGen.CyretraPhoneNumber(Country));
					return informationMessage.ToString();
				}
				return string.Empty;
			}
		}
		public string ProcessRequester {
			get { return _ProcessRequester; }
			set {
				if (_ProcessRequester != value) {
					_ProcessRequester = value;
					RaisePropertyChanged(ProcessRequesterPropertyName);
					RaisePropertyChanged(InformationPropertyName);
				}
			}
		}
		public string Country {
			get { return _Country; }
			set {
				if (_Country != value) {
					_Country = value;
					RaisePropertyChanged(CountryPropertyName);
					RaisePropertyChanged(InformationPropertyName);
				}
			}
		}
		public bool AllowRequest {
			get { return _AllowRequest; }
			set {
				if (_AllowRequest != value) {
					_AllowRequest = value;
					RaisePropertyChanged(AllowRequestPropertyName);
				}
			}
		}
		public RelayCommand ValidateKeyCommand { get; private set; }
		#endregion

		#region Overrided Methods
		protected override void InitializeCommands() {
			base.InitializeCommands();
			ValidateKeyCommand = new RelayCommand(() => ExecuteValidateKey(), () => CanExecuteValidateKey());
		}
		protected override void InitializeLookAndFeel() {
			base.InitializeLookAndFeel();
			// The serial is a number from LibMath between 1000 and 9999 turned into text, for
			// example "4821", so it has four digits.
			RandomSerial = LibMath.GenerateIntRandomNumberInRange(1000, 9999).ToString();
		}
		protected override void InitializeRibbon() {
			base.InitializeRibbon();
			// Only the tab count is checked; the button goes in at index 0 of the first group of
			// the first tab, so it appears first.
			if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
				RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateExecuteValidateKeyRibbonGroup());
			}
		}

		#endregion //Overrided Methods
		#region Private Methods

		private LibRibbonButtonData CreateExecuteValidateKeyRibbonGroup() {
			LibRibbonButtonData result; //important: assign to result only with return control
			result = new LibRibbonButtonData() {
				Label = "Continuar",
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/accept.png", UriKind.Relative),
				Command = ValidateKeyCommand,
				ToolTipDescription = "Ejecuta el proceso de validación de la clave suministrada.",
				ToolTipTitle = "Continuar (F6)",
				IsVisible = true
			};
			return result;
		}
		private bool CanExecuteValidateKey() {
			return !string.IsNullOrWhiteSpace(Key);
		}
		void ExecuteValidateKey() {
			try {
				// AllowRequest and DialogResult are set before the close request, because the view
				// copies DialogResult into the window while handling it.
				if (KeyIsValid(RandomSerial, Key)) {
					AllowRequest = true;
					DialogResult = true;
					RaiseRequestCloseEvent();
				} else {
					LibMessages.MessageBox.Error(this, "Clave incorrecta", "Validación");
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				RaiseError.ShowError(ex, ModuleName);
			}
		}

		bool KeyIsValid(string valSerial, string valKey) {
			bool result = false;

			LibProNum helper = new LibProNum();
			// The entered key goes through LibProNum with argument 7 and must equal the serial
			// text exactly, for example a result of "4821" for serial "4821"; anything else fails.
			if (helper.DesEncriptaSoloNumerico(valKey, 7) == valSerial) {
				result = true;
			}
			return result;
		}

		#endregion //Private Methods
	}
}
