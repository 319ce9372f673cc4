/*
 * Plugs the notification-settings screen into the shell under the "Configuración de Sistema"
 * group. The host must call InitializeIfNecessary first. Until then, RibbonTabData returns null,
 * and View, if read, is built with a null DataContext, which is then never replaced. After
 * initialization, the ribbon tabs come from the NotificationSttMngViewModel it creates.
 */
using System;
using System.Collections.ObjectModel;

using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.Uil.Settings.ViewModel;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Uil.Settings.Views;
using TelneVan.Aos.UI.Mvvm.Ribbon;


namespace TelneVan.Aos.Uil.Settings {
	[LibMefUilComponentMetadata(typeof(UIMefSettingsNotificationStt), "Configuración de Sistema", PathOfModuleImage  = "/TelneVan.Aos.UI.WpfRD;component/Images/settings.png")]
	public class UIMefSettingsNotificationStt : ILibMefUilComponent {

		#region Attributes
		NotificationSttMngViewModel _ViewModel;
		ContentControl _View;
		#endregion //Attributes

		#region Properties
		public string Name {
			get {
				return "Configuración de Notificaciones";
			}
		}

		public Uri Image {
			get {
				return null;
			}
		}

		public ObservableCollection<LibRibbonTabData> RibbonTabData {
			get {
				if (_ViewModel != null) {
					return _ViewModel.RibbonData.TabDataCollection;
				} else {
					return null;
				}
			}
		}

		public ContentControl View {
			get {
				if (_View == null) {
					// The view is created once only. Its DataContext is whatever _ViewModel holds
					// at that moment.
					_View = new GSNotificationSttInfo { DataContext = _ViewModel };
				}
				return _View;
			}
		}

		public bool IsInitialized { get; private set; }

		public LibXmlMemInfo AppMemoryInfo { get; set; }

		public LibXmlMFC Mfc { get; set; }

		#endregion //Properties

		#region Constructors

		public UIMefSettingsNotificationStt() {
		}

		#endregion //Constructors

		#region Methods

		public void InitializeIfNecessary() {
			try {
				if (!IsInitialized) {
					// The flag is set before the view model is constructed, so if the constructor
					// throws, a later call does not try again.
					IsInitialized = true;
					_ViewModel = new NotificationSttMngViewModel();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception currentException) {
				LibMessages.RaiseError.ShowError(currentException, Name);
			}
		}

		public void Reload() {
		}

		#endregion //Methods
	}
} /* namespace TelneVan.Aos.Uil.Settings */
