/*
 * Plugs the print settings screen into the host as a component listed under system configuration.
 * InitializeIfNecessary has to run first, because it creates the view model that the ribbon and
 * the view share.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.Uil.PrnStt.ViewModel;
using TelneVan.Aos.Uil.PrnStt.Views;

namespace TelneVan.Aos.Uil.PrnStt
{
	[LibMefUilComponentMetadata(typeof(UIMefLibConfigPrnStt), "Configuración de Sistema")]
	public class UIMefLibConfigPrnStt : ILibMefUilComponent
	{
		public string Name
		{
			get
			{
				return "Configuración de Impresión";
			}
		}

		public Uri Image
		{
			get
			{
				return null;
			}
		}

		public ObservableCollection<LibRibbonTabData> RibbonTabData
		{
			get
			{
				// Before initialization there is no view model, so no ribbon tabs are offered.
				if (_ViewModel != null)
				{
					return _ViewModel.RibbonData.TabDataCollection;
				}
				return null;
			}
		}

		public ContentControl View
		{
			get
			{
				// The view is created once on first access and then reused. Its DataContext is the
				// view model that exists at that moment, so reading View before initializing
				// leaves the DataContext null.
				if (_View == null)
				{
					_View = new GSPrinterSetingsInfo
					{
						DataContext = _ViewModel
					};
				}
				return _View;
			}
		}

		public bool IsInitialized
		{
			get;
			private set;
		}

		public LibXmlMemInfo AppMemoryInfo { get; set; }
		public LibXmlMFC Mfc { get; set; }

		private LibConfigPrnSttMngViewModel _ViewModel;
		private ContentControl _View;

		public void InitializeIfNecessary()
		{
			// The flag ensures only one view model is ever created, so the ribbon data and the
			// view keep pointing at the same instance.
			if (!IsInitialized)
			{
				IsInitialized = true;
				_ViewModel = new LibConfigPrnSttMngViewModel();
			}
		}

		public void Reload()
		{

		}
	}
}
