/*
 * Hosts the printer-models screen. The constructor fills the explanatory label, InitializeControl
 * decides which buttons are shown and enabled, and each button click runs one action through a new
 * LibPrinterModelMenu. All five click handlers share one error pattern: a CyretraException is
 * shown with the screen caption, an AccessViolationException is rethrown, and any other exception
 * is shown plainly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Wpf;

namespace TelneVan.Aos.Uil.PrnStt.Input {
	internal partial class GSPrintersModels : UserControl {
		public GSPrintersModels() {
			InitializeComponent();
			InitializeEvents();
			FillLabelsOfDescriptiveInformations();
		}
		

		#region Metodos
		private void InitializeEvents() {
			
		}

		/// <summary>
		/// Starts from the restricted state, where only search is usable, and then widens it.
		/// Update and reinstall become enabled whenever the program is in advanced mode. Insert and
		/// delete become visible and enabled only when the special-session programmer parameter is
		/// also active. The constructor does not call this method, so the hosting code must call it
		/// to set these states.
		/// </summary>
		public void InitializeControl() {
			btnSearch.IsEnabled = true;
			btnInsert.IsEnabled = false;
			btnDelete.IsEnabled = false;
			btnUpdate.IsEnabled = false;
			btnReInstal.IsEnabled = false;
			btnSearch.Visibility = Visibility.Visible;
			btnInsert.Visibility = Visibility.Collapsed;
			btnDelete.Visibility = Visibility.Collapsed;
			if (LibDefGen.ProgramIsInAdvancedWay) {
				if (LibSpecialSession.IsActiveProgrammerParameter()) {
					btnInsert.Visibility = Visibility.Visible;
					btnDelete.Visibility = Visibility.Visible;					
					btnInsert.IsEnabled = true;
					btnDelete.IsEnabled = true;
				} 
				btnUpdate.IsEnabled = true;
				btnReInstal.IsEnabled = true;
			}
		}

		/// <summary>
		/// The Spanish text says that existing models are generally not modifiable and that
		/// advanced mode gives access to all options. Each pair of LibString.CRLF() calls leaves a
		/// blank line between paragraphs.
		/// </summary>
		private void FillLabelsOfDescriptiveInformations() {
			lblInfoPrinterModels.Text = "En este apartado usted puede consultar los Modelos de Impresoras con los cuales trabaja el sistema actual." + LibString.CRLF() + LibString.CRLF() +
				  "Los Modelos existentes, en general no son Modificables, si requiere configurar los códigos de impresión " +
				  "para un modelo de impresora no presente en esta lista, seleccione el Modelo llamado 'ZZ-01 Generico Modificable'. " +
				  "Debe tener a mano el manual de la impresora para que pueda ingresar correctamente los códigos de impresión que la misma " +
				  "utiliza, ya que de ellos depende la efectiva impresión de los informes." + LibString.CRLF() + LibString.CRLF() +
				  "Para tener acceso a todas las opciones debe Activar Modo Avanzado.";
		}

		/// <summary>
		/// A fresh menu object is built on each call, and the action is passed to it with 0 as the
		/// second argument. Any exception it throws reaches the calling click handler.
		/// </summary>
		private void ExecuteAction(eAccionSR valAccion) {
			ILibMenu vObj;
			vObj = new LibPrinterModelMenu();
			vObj.Ejecuta(valAccion, 0);
		}
		#endregion
		
		#region Eventos
		private void btnSearch_Click(object sender, RoutedEventArgs e) {
			try {
				ExecuteAction(eAccionSR.Consultar);
			} catch (CyretraException exc) {
				LibExceptionDisplay.Show(exc, null, "Modelos de Impresoras");
			} catch (Exception exc) {
				// AccessViolationException is rethrown with its stack intact instead of being
				// shown, so it leaves this handler uncaught.
				if (exc is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		private void btnInsert_Click(object sender, RoutedEventArgs e) {
			try {
				ExecuteAction(eAccionSR.Insertar);
			} catch (CyretraException exc) {
				LibExceptionDisplay.Show(exc, null, "Modelos de Impresoras");
			} catch (Exception exc) {
				if (exc is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		private void btnUpdate_Click(object sender, RoutedEventArgs e) {
			try {
				ExecuteAction(eAccionSR.Modificar);
			} catch (CyretraException exc) {
				LibExceptionDisplay.Show(exc, null, "Modelos de Impresoras");
			} catch (Exception exc) {
				if (exc is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		private void btnDelete_Click(object sender, RoutedEventArgs e) {
			try {
				ExecuteAction(eAccionSR.Eliminar);
			} catch (CyretraException exc) {
				LibExceptionDisplay.Show(exc, null, "Modelos de Impresoras");
			} catch (Exception exc) {
				if (exc is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}
	
		private void btnReInstal_Click(object sender, RoutedEventArgs e) {
			try {
				ExecuteAction(eAccionSR.Reinstrumentar);
			} catch (CyretraException exc) {
				LibExceptionDisplay.Show(exc, null, "Modelos de Impresoras");
			} catch (Exception exc) {
				if (exc is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}
		#endregion
	}
}
