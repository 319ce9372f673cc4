using System;
using System.Reflection;
using System.Windows;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Composition;

namespace TelneVan.Aos.UI.Wpf
{
	/// <summary>
	/// Cualquier View Wpf basado en MVVM debera derivarse de esta clase. La unica diferencia
	/// que tiene con LibFrmBaseWithNotifications es que esta NO usa notificacion embebida y garantiza
	/// exposiciones de excepciones amigables.
	/// </summary>
	public class LibFrmGeneric : Window
	{
		public LibFrmGeneric()
		{
			Loaded += OnLoaded;

			SetOwner();
			ResizeMode = ResizeMode.CanMinimize;
		}

		private void SetOwner()
		{
			try
			{
				if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsActive)
				{
					Owner = Application.Current.MainWindow;
					Icon = Application.Current.MainWindow.Icon;
				}
				else if (LibMefBootstrapper.CurrentMainWindow != null && LibMefBootstrapper.CurrentMainWindow.IsActive)
				{
					Owner = LibMefBootstrapper.CurrentMainWindow;
					Icon = LibMefBootstrapper.CurrentMainWindow.Icon;
				}
				else if (Application.Current != null && Application.Current.MainWindow != null)
				{
					Icon = Application.Current.MainWindow.Icon;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Cierra la ventana; quien la abrió lee luego sus propiedades.
		/// </summary>
		protected void ExitWindow()
		{
			Close();
		}

		public bool IsModal()
		{
			return (bool)(typeof(Window).GetField("_showingAsDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this));
		}

		/// <summary>
		/// Maneja el evento de carga de la forma
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			try
			{
				OnLoaded();
			}
			catch (AccessViolationException)
			{
				throw;
			}
			catch (Exception ex)
			{
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		/// <summary>
		/// Se ejecuta luego de que se muestre la pantalla 
		/// </summary>
		protected virtual void OnLoaded()
		{
		}
	}
}
