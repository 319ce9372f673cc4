/*
 * Plugs the e-mail sending settings into the shell under the "Configuración de Sistema" group.
 * InitializeIfNecessary creates a SendMailSttMngViewModel once, and RibbonTabData returns null
 * until it has run. The view is a bare ContentControl whose DataContext is that view model. Unlike
 * the notification component, there is no try/catch here, so an exception from the view-model
 * constructor reaches the caller with IsInitialized already true.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.Uil.Settings.ViewModel;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;

namespace TelneVan.Aos.Uil.Settings {
	[LibMefUilComponentMetadata(typeof(UIMefSettingsSendMailStt), "Configuración de Sistema", PathOfModuleImage  = "/TelneVan.Aos.UI.WpfRD;component/Images/settings.png")]
	public class UIMefSettingsSendMailStt : ILibMefUilComponent {

		#region Attributes
		SendMailSttMngViewModel _ViewModel;
		ContentControl _View;
		#endregion //Attributes

		#region Properties
		public string Name {
			get {
				return "Configuración para el envío de correo";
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
					// The ContentControl gets no content or template here; only DataContext is
					// set. It is built once, so reading View before initialization leaves
					// DataContext null for good.
					_View = new ContentControl { DataContext = _ViewModel };
				}
				return _View;
			}
		}

		public bool IsInitialized { get; private set; }

		public LibXmlMemInfo AppMemoryInfo { get; set; }

		public LibXmlMFC Mfc { get; set; }

		#endregion //Properties

		#region Constructors

		public UIMefSettingsSendMailStt() {
		}

		#endregion //Constructors

		#region Methods

		public void InitializeIfNecessary() {
			if (!IsInitialized) {
				// The flag is set first, so a constructor that throws is not retried on later
				// calls.
				IsInitialized = true;
				_ViewModel = new SendMailSttMngViewModel();
			}
		}

		public void Reload() {
		}

		#endregion //Methods
	}
} /* namespace TelneVan.Aos.Uil.Settings */
