using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System.ComponentModel;

namespace TelneVan.Aos.UI.Wpf
{
	
	/// <summary>
	/// Implementa una ventana de entrada de datos que corresponde 
	/// a una pantalla principal de un catálogo, documento o reporte.
	/// Esto es, que es una unidad sin dependencia de pantallas de llamada.
	///
	/// Contiene los métodos y propiedades genéricas para cualquier tipo de 
	/// Formulario de entrada.
	/// </summary>
	public class LibFrmInputBase : LibFrmGeneric
	{		
		static LibFrmInputBase(){
		}

		public LibFrmInputBase() : this(string.Empty, eAccionSR.Consultar, string.Empty){
		}

		public LibFrmInputBase(string initRecordUserName, eAccionSR initAction, string initExtendedAction) : base() {
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			RecordUserName = initRecordUserName;
			Action = initAction;
			ExtendedAction = initExtendedAction;
			InitializeInternalEvents();
		}

		private void InitializeInternalEvents() {
			Loaded += OnLoaded;
			PreviewKeyDown += CheckForSpecialKeys;
		}
		
		/// <summary>
		/// Estas propiedades específicas de esta clase tienen como objetivo que el Título(Caption)
		/// de la ventana puede definirse en cualquier momento
		/// </summary>
		protected bool CancelResync { get; set; }
		protected eAccionSR Action { get; set; }
		protected string ExtendedAction { get; set; }
		protected string RecordUserName { get; set; }

		private string BuildHeaderText() {
			StringBuilder vTitle = new StringBuilder();
			vTitle.Append(RecordUserName);
			if (vTitle.Length > 0) {
				vTitle.Append(" - ");
			}
			if (!LibString.IsNullOrEmpty(ExtendedAction)) {
				vTitle.Append(ExtendedAction);
				vTitle.Append(" (" + LibEAccionSR.ToString(Action) + ")");
			} else {
				vTitle.Append(LibEAccionSR.ToString(Action));
			}
			return vTitle.ToString();
		}

		private void OnLoaded(object sender, RoutedEventArgs e) {
			try {
				SetTitle();
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, this, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(ex);
			}
		}

		private void CheckForSpecialKeys(object sender, KeyEventArgs e) {
			try {
				switch (e.Key) {
				case Key.Escape:
					// Dispatch the ESC command
					LibRoutedCommand.EscCommand.Execute(null);
					e.Handled = true;
					break;
				case Key.F6:
					// Dispatch the F6 command
					LibRoutedCommand.F6Command.Execute(null);
					e.Handled = true;
					break;
				}
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, this, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(ex);
			}
		}

		protected virtual void ExecutedEsc(object sender, ExecutedRoutedEventArgs args) {
			try {
				CancelResync = true;
				Close();
				args.Handled = true;
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, this, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(ex);
			}
		}

		protected virtual void ExecutedF6(object sender, ExecutedRoutedEventArgs args) {
			try {
				Save();
				args.Handled = true;
			} catch(System.Security.SecurityException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, this, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(ex);
			}
		}

		protected virtual void CanExecuteEsc(object sender, CanExecuteRoutedEventArgs args) {
			try {
				args.CanExecute = true;
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, this, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(ex);
			}
		}

		protected virtual void CanExecuteF6(object sender, CanExecuteRoutedEventArgs args) {
			try {
				// You could prevent shortcut key usage here
				// by setting args.CanExecute = false (if for example, save is not allowed now).
				args.CanExecute = true;
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, this, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(ex);
			}
		}

		protected virtual void Save() {
			StoreRecord(true);
		}

		/// <summary>
		/// Método virtual en cual debe implementarse la lectura del formulario y guardar los datos
		/// en el data object de la clase derivada.
		/// </summary>
		protected virtual bool StoreRecord(bool valStoreAndExit) {
			return true;
		}

		/// <summary>
		/// Este método virtual tiene como objetivo generar el conjunto
		/// de asociaciones para tratar los eventos del formulario hijo.
		/// </summary>
		protected virtual void InitializeEvents() {
		}

		/// <summary>
		/// Este método virtual tiene como objetivo limpiar los controles
		/// del formulario de forma que no quede ningún contenido en estos.
		/// Debe ser implementado u obviado en el formulario hijo.
		/// </summary>
		protected virtual void ClearAllControls() {
		}

		/// <summary>
		///  This virtual method implements the enable/disable sequence.
		/// </summary>
		protected virtual void DisableAllFields() {
		}

		/// <summary>
		/// This method is virtual therefore it can be overridden if needed.
		/// </summary>
		protected virtual void SetDefaultFormValues() {
			throw new NotImplementedException("Debe sobreescribir el metodo SetDefaultFormValues para su caso especifico. Si no lo requiere no lo invoque.");
		}

		/// <summary>
		/// This method is virtual therefore it can be overridden if needed.
		/// </summary>
		protected virtual void RealizaLosCalculos() {
			throw new NotImplementedException("Debe sobreescribir el metodo RealizaLosCalculos para su caso especifico. Si no lo requiere no lo invoque.");
		}

		/// <summary>
		/// This method is virtual therefore it can be overridden if needed.
		/// </summary>
		protected virtual string MessageNameFromFormText() {
			return LibString.FirstToken(Title, "-");
		}

		/// <summary>
		/// This method is virtual therefore it can be overridden if needed.
		/// </summary>
		protected virtual string MessageNameForConfirmExit() {
			return MessageNameFromFormText();
		}

		/// <summary>
		/// This method is virtual therefore it can be overridden if needed.
		/// </summary>
		protected virtual bool MustConfirmExitWithoutStoring() {
			return true;
		}

		protected virtual bool ActionRequiresUserInput() {
			return Action != eAccionSR.Listar && Action != eAccionSR.PrevisualizarListado && Action != eAccionSR.ImprimirListado && Action != eAccionSR.Consultar;
		}		

		#region LibWindow members
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// Items specific to LibFrmInputBase
			CommandBindings.Add(new CommandBinding(LibRoutedCommand.EscCommand, ExecutedEsc, CanExecuteEsc));
			CommandBindings.Add(new CommandBinding(LibRoutedCommand.F6Command, ExecutedF6, CanExecuteF6));
		}
		#endregion

		#region Window members
		protected override void OnClosing(CancelEventArgs e) {
			base.OnClosing(e);
			try {
				e.Cancel = false;
				SetCancelValidations(true);
				if (ActionRequiresUserInput() && MustConfirmExitWithoutStoring() && !LibNotifier.ConfirmExitDontStore(this, MessageNameForConfirmExit())) {
					e.Cancel = true;
					SetCancelValidations(false);
				}
				if (!e.Cancel) {
					ResyncListOnClosing();
				}
			} catch(CyretraException ex) {
				LibExceptionDisplay.Show(ex, this, Title);
			} catch(Exception ex) {
				if(ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(ex);
			}
		}

		protected virtual void ResyncListOnClosing() {
			// Default behaviour. Must be implemented in descendants that uses lists.
			throw new NotImplementedException();
		}

		protected virtual void SetCancelValidations(bool valValue) {
			// do nothing
		}
		
		protected virtual void SetTitle() {
			Title = BuildHeaderText();
		}
		#endregion //Window members
	}
}
