/*
 * Lets the user pick a SQL Server instance, either from those registered in the local registry or
 * from servers found on the network. Changing either location flag reruns
 * OnServicesLocationChanged, which rewrites Message and SqlServices. When both flags are on, the
 * local list wins, and InitializeLookAndFeel fills the first list. Choosing an instance enables
 * ExecuteActionCommand, which only requests closing and leaves the choice in SelectedInstance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Sql;
using System.Data;
using System.Windows;
using Microsoft.Win32;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf.ViewModel
{
	public class LibSqlBrowseServicesViewModel : LibGenericViewModel
	{
		public const string MessagePropertyName						= "Message";
		public const string ShowLocalServicesOnlyPropertyName		= "ShowLocalServicesOnly";
		public const string ShowNetworkServicesPropertyName			= "ShowNetworkServices";
		public const string SqlServicesPropertyName					= "SqlServices";
		public const string SelectedInstancePropertyName			= "SelectedInstance";

		private string _Message										= null;
		private bool _ShowLocalServicesOnly							= true;
		private bool _ShowNetworkServices							= false;
		private ObservableCollection<string> _SqlServices			= null;
		private string _SelectedInstance							= null;
		
		public override string ModuleName { 
			get { return "Seleccionar Servidor"; } 
		}

		public string Message {
			get { return _Message; }
			set {
				if (_Message != value) {
					_Message = value;
					RaisePropertyChanged(MessagePropertyName);
				}
			}
		}

		public bool ShowLocalServicesOnly {
			get { return _ShowLocalServicesOnly; }
			set {
				if (_ShowLocalServicesOnly != value) {
					_ShowLocalServicesOnly = value;
					RaisePropertyChanged(ShowLocalServicesOnlyPropertyName);
					OnServicesLocationChanged();
				}
			}
		}

		public bool ShowNetworkServices {
			get { return _ShowNetworkServices; }
			set {
				if (_ShowNetworkServices != value) {
					_ShowNetworkServices = value;
					RaisePropertyChanged(ShowNetworkServicesPropertyName);
					OnServicesLocationChanged();
				}
			}
		}

		public ObservableCollection<string> SqlServices {
			get { return _SqlServices; }
			set {
				if (_SqlServices != value) {
					_SqlServices = value;
					RaisePropertyChanged(SqlServicesPropertyName);
				}
			}
		}

		public string SelectedInstance {
			get { return _SelectedInstance; }
			set {
				if (_SelectedInstance != value) {
					_SelectedInstance = value;
					RaisePropertyChanged(SelectedInstancePropertyName);
					// This lets a bound button re-query CanExecute. It requires
					// ExecuteActionCommand to exist already, created by InitializeCommands.
					ExecuteActionCommand.RaiseCanExecuteChanged();
				}
			}
		}
		
		public RelayCommand ExecuteActionCommand { get; private set; }

		protected override void InitializeCommands() {
			base.InitializeCommands();
			ExecuteActionCommand = new RelayCommand(ExecuteExecuteActionCommand, CanExecuteExecuteActionCommand);
		}

		protected override void InitializeLookAndFeel() {
			base.InitializeLookAndFeel();
			OnServicesLocationChanged();
		}
		
		private void OnServicesLocationChanged() {
			try {
				if (ShowLocalServicesOnly) {
					Message = "En el equipo local existen registrados los siguientes servidores de SQL Server.\nSeleccione un servidor para conectarse:";
					string[] vInstances = SqlInstalledInstances();
					// If no local instance is found, SqlServices keeps its previous contents, such
					// as a list from an earlier network search.
					if (vInstances != null && vInstances.Count() > 0) {
						string vMachineName = string.IsNullOrWhiteSpace(Environment.MachineName) ? "(local)" : Environment.MachineName;
						// The default instance MSSQLSERVER is named by the machine alone, and
						// named instances as machine\instance. For example, on machine PC1,
						// {MSSQLSERVER, SQLEXPRESS} becomes {PC1, PC1\SQLEXPRESS}.
						vInstances = vInstances.Select(vInstance => (vInstance == "MSSQLSERVER") ? vMachineName : vMachineName + "\\" + vInstance).ToArray<string>();
						SqlServices = new ObservableCollection<string>(vInstances);
					}
				} else {
					// With both flags false, neither branch runs, and Message and SqlServices keep
					// their old values.
					if (ShowNetworkServices) {
						Message = "En la red están activos los siguientes servidores de SQL Server.\nSelecciones una instancia de SQL Server en la red de su conexión:";
						string[] vInstances = SqlNetworkServices();
						if (vInstances != null && vInstances.Count() > 0) {
							SqlServices = new ObservableCollection<string>(vInstances);
						} else {
							// An empty network result replaces the list with an empty collection,
							// clearing what was shown.
							SqlServices = new ObservableCollection<string>();
						}
					}
				}
			} catch(AccessViolationException) {
				throw;
			} catch(Exception ex) {
				// Errors other than access violations are reported and not rethrown, so any
				// properties already set stay as they are.
				LibMessages.RaiseError.ShowError(ex, this.ModuleName);
			}			
		}

		private string[] SqlNetworkServices() {
			List<string> vServers = new List<string>();
			// Retrieve the enumerator instance and then the data.
			SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
			// GetDataSources broadcasts on the network and waits for replies, so this call can be
			// slow. It returns one row per server, with ServerName and InstanceName columns.
			DataTable dataTable = instance.GetDataSources();
			string vServerName;
			string vInstanceName;
			foreach (DataRow vRow in dataTable.Rows) {
				vServerName = vRow["ServerName"].ToString();
				vInstanceName = vRow["InstanceName"].ToString();
				// A blank instance or MSSQLSERVER is the server's default instance, so only the
				// server name is listed, matching the local naming.
				if (string.IsNullOrWhiteSpace(vInstanceName) || vInstanceName == "MSSQLSERVER") {
					vServers.Add(vServerName);
				} else {
					vServers.Add(vServerName + "\\" + vInstanceName);
				}
			}			
			return vServers.ToArray();
		}

		private string[] SqlInstalledInstances() {
			string[] valInstances = null;
			// On a 64-bit OS, instances can be registered under both the native key and the 32-bit
			// WOW6432Node key, so both are read.
			if (Environment.Is64BitOperatingSystem) {
				valInstances = SqlInstalledInstancesx64();
			} else {
				RegistryKey valSubKey = OpenLocalMachineSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server");
				if (valSubKey != null) {
					// InstalledInstances is a multi-string value, read as a string array. The
					// result is null when the key is missing.
					valInstances = (string[])valSubKey.GetValue("InstalledInstances");
					valSubKey.Close();
				}
			}
			return valInstances;
		}

		private string[] SqlInstalledInstancesx64() {
		    RegistryKey valSubKey = OpenLocalMachineSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server"); 
			int vArr1Count = 0;
			string[] vArr1 = null;
			if (valSubKey != null) {
				vArr1 = (string[])valSubKey.GetValue("InstalledInstances");
				valSubKey.Close();
			}
			// The result array is sized from both lists before copying. For example, two native
			// and one 32-bit instance give three slots, with native names first. Duplicates are
			// kept, and with no instances an empty array is returned, not null.
			if (vArr1 != null && vArr1.Length > 0) {
				vArr1Count = vArr1.Length;
			}
			// On a 64-bit OS, OpenLocalMachineSubKey uses the 64-bit view, so the 32-bit
			// registrations must be reached explicitly through WOW6432Node.
			valSubKey = OpenLocalMachineSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\Microsoft SQL Server\\");
			string[] vArr2 = null;
			if (valSubKey != null) {
				vArr2 = (string[])valSubKey.GetValue("InstalledInstances");
				valSubKey.Close();
			}
			if (vArr2 != null && vArr2.Length > 0) {
				vArr1Count = vArr1Count + vArr2.Length;
			}
			string[] vFinalArray = new string[vArr1Count];
			int vFinalArrayIndex = 0;
			if (vArr1 != null && vArr1.Length > 0) {
				foreach (string valInstance in vArr1) {
					vFinalArray.SetValue(valInstance, vFinalArrayIndex);
					++vFinalArrayIndex;
				}
			}
			if (vArr2 != null && vArr2.Length > 0) {
				foreach (string valInstance in vArr2) {
					vFinalArray.SetValue(valInstance, vFinalArrayIndex);
					++vFinalArrayIndex;
				}
			}
			return vFinalArray;
		}

		/// <summary>
		/// The registry view follows the OS bitness, not the process bitness, so a 32-bit process
		/// on 64-bit Windows still sees the native keys. A blank path returns the base key itself;
		/// otherwise OpenSubKey returns a read-only key, or null if the path does not exist.
		/// </summary>
		public static RegistryKey OpenLocalMachineSubKey(string valKeyPath) { 
			RegistryView vView = RegistryView.Registry32; 
			if(Environment.Is64BitOperatingSystem) { 
				vView = RegistryView.Registry64; 
			}
			RegistryKey valBaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, vView);
			if (string.IsNullOrWhiteSpace(valKeyPath)) {
				return valBaseKey;
			}
			return valBaseKey.OpenSubKey(valKeyPath);
		}		

		private bool CanExecuteExecuteActionCommand() {
			// A whitespace-only selection counts as none, which keeps the command disabled.
			return !string.IsNullOrWhiteSpace(SelectedInstance);
		}

		private void ExecuteExecuteActionCommand() {
			try {
				// Only the close request is raised; nothing here connects to the selected
				// instance.
				RaiseRequestCloseEvent();
			} catch(AccessViolationException) {
				throw;
			} catch(Exception ex) {
				LibMessages.RaiseError.ShowError(ex, this.ModuleName);
			}			
		}		
	}
}
