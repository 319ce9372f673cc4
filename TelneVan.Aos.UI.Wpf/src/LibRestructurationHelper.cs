using System;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf.ViewModel;
using TelneVan.Aos.UI.Wpf.Views;
using TelneVan.CommonModules;

namespace TelneVan.Aos.UI.Wpf {
	/// <summary>
	/// Atiende el LibRestructureDbMessage del shell: lee las versiones de la aplicación y de la librería
	/// guardadas en la base de datos y, si el programa es más nuevo que alguna, abre la ventana de
	/// reestructuración. Suceess queda en true si no hacía falta reestructurar o si terminó bien.
	/// </summary>
	public static class LibRestructurationHelper {
		private static readonly object _Recipient = new object();

		/// <summary>
		/// Configuración de respaldo de la aplicación, para el respaldo automático previo a la reestructuración.
		/// </summary>
		public static ILibBackupSettings BackupSettings {
			get { return LibGlobalValues.Instance.BackupSettings; }
		}

		public static void RegisterMessages() {
			Messenger.Default.Register<LibRestructureDbMessage>(_Recipient, typeof(LibRestructureDbMessage).Name, OnRestructureDbMessage);
		}

		private static void OnRestructureDbMessage(LibRestructureDbMessage valMessage) {
			try {
				LibVersionNav vVersion = new LibVersionNav();
				LibVersionLibNav vVersionLib = new LibVersionLibNav();
				vVersion.SearchByInitialsOfProgram(LibDefGen.ProgramInfo.ProgramInitials, true);
				vVersionLib.SearchByInitialsOfProgram(LibDefGen.ProgramInfo.ProgramInitials, true);
				string vDataBaseCurrentVersionInDb = vVersion.DataBaseCurrentVersion;
				string vCurrentVersionLibInDb = vVersionLib.CurrentVersion;
				bool vMustRestructure = LibVersionApp.VersionAIsGreaterThanVersionB(LibDefGen.ProgramInfo.DataBaseVersion, vDataBaseCurrentVersionInDb)
					|| LibVersionApp.VersionAIsGreaterThanVersionB(LibDefGen.ProgramInfo.TelneVanVersion, vCurrentVersionLibInDb);
				if (!vMustRestructure) {
					valMessage.Suceess = true;
					return;
				}
				LibRestructureDbView vView = new LibRestructureDbView(valMessage.RestructureApp, valMessage.RestructureLib, vCurrentVersionLibInDb, vDataBaseCurrentVersionInDb,
					valMessage.ProgramCurrentVersionInDb, LibDefGen.ProgramInfo.ProgramVersion, LibDefGen.ProgramInfo.DataBaseVersion, "Datos", BackupSettings);
				vView.ShowDialog();
				LibRestructureDbViewModel vViewModel = vView.DataContext as LibRestructureDbViewModel;
				valMessage.Suceess = vViewModel != null && vViewModel.Status == eRestructureDbStatus.Success;
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				valMessage.Suceess = false;
				LibMessages.RaiseError.ShowError(ex, "Reestructurar Base de Datos");
			}
		}
	}
}
