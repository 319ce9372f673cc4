using System;
using System.ComponentModel;
using System.Data.Common;
using System.Text;
using System.Windows;
using System.Windows.Input;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.WpfControls;
using System.Xml;
using System.Data.SqlClient;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Brl;

namespace TelneVan.Aos.UI.Wpf
{
	/// <summary>
	/// Descripción breve de LibFrmImportExport.
	/// 
	/// Formulario utilizado para la execucion del 
	/// proceso de Importacion / Exportacion.
	/// 
	/// El formulario posee una barra que muestra el porcentaje de avance del 
	/// proceso en su ejecución.
	/// </summary>
	public partial class LibFrmImportExport : LibFrmGeneric
	{

		#region Declaraciones

		private eActionImpExp mAction;
		private string mModuleName;
		private ILibImpExp insImpExp;
		private string _FileName;
		private string _FormatType;
		private String FileName
		{
			get { return _FileName; }
		}
		private String FormatType
		{
			get { return _FormatType; }
		}
		#endregion Declaraciones
		#region Constructores
		public LibFrmImportExport(bool initCalledFromCreateTable, String initFileName, String initModule, String initTableNameWithPrefix, ILibImpExp initInsImpExp, bool initShowMessage, string initSeparator)
		{
			InitializeComponent();
			WriteFieldEvents();
			InitializeForm(initCalledFromCreateTable, initFileName, initModule, initTableNameWithPrefix, initInsImpExp, initShowMessage, initSeparator);
		}
		#endregion Constructores
		#region Funciones
		/// <summary>
		/// Funcion que inicializa el control de acuerdo
		/// al modulo y estatus que recibe
		/// </summary>
		private void InitializeForm(bool initCalledFromCreateTable, String initFileName, String initModule, String initTableNameWithPrefix, ILibImpExp initInsImpExp, bool initShowMessage, string initSeparator)
		{//según sea el caso Instalacion-reinstalacion
			mModuleName = initModule;

			if (initCalledFromCreateTable)
			{
				mAction = eActionImpExp.eAIE_Instalar;
				LibApiAwp.EnableControl(btnExit, false);
				lneProcessInfo.Content = InstallInfo();
				this.Title = "Instalación de Datos desde Archivo RST";
				WindowStartupLocation = WindowStartupLocation.CenterScreen;
				Topmost = true;
			}
			else
			{
				mAction = eActionImpExp.eAIE_Reinstalar;
				lneProcessInfo.Content = ReinstallInfo();
				this.Title = ActionStr() + " Datos";
			}
			txtFileName.IsEnabled = false;
			txtFileName.Text = initFileName;
			btnExit.Content = "Cancelar";
			btnContinue.Content =ActionStr() + " Datos";
			this.Title = ActionStr() + " Datos";
			lblTitProcessTitle.Content = ActionStr() + " datos de: " + mModuleName;
			insImpExp = initInsImpExp;
			_FormatType = initSeparator;
			cltProgress.Visibility = System.Windows.Visibility.Collapsed;
			_FileName = txtFileName.Text;
		}
		/// <summary>
		/// Funcion que regresa un estatus
		/// para poder discernir si el proceso
		/// es Instalacion o reinstalacion
		/// </summary>
		protected string ActionStr()
		{
			if (mAction == eActionImpExp.eAIE_Reinstalar)
			{
				return "Re-Instalar";
			}
			else
			{
				return "Instalar";
			}
		}

		/// <summary>
		/// Esta funcion permite ejecutar en linea de comandos el formulario,
		/// ideal para la instalacion silenciosa o cuando el sistema ya ha sido instalado pero
		/// no se han instalado los datos del mismo (utilizado en Installer para reinstalar data)
		/// </summary>
		public void StartInstallProcess()
		{
			if (mAction == eActionImpExp.eAIE_Instalar)
			{
				this.ShowDialog();
			}
			else
			{
				this.ShowDialog();
			}
		}
		/// <summary>
		/// Función usada para informar en la ventana en que lugar del proceso importación/exportación
		/// se encuentra el proceso
		/// </summary>
		private String ReinstallInfo()
		{
			StringBuilder tmpSB;
			String Result = "";
			tmpSB = new StringBuilder();
			tmpSB.Append("Este proceso ACTUALIZARA los registros de " + mModuleName + " que usted tiene grabados ");
			tmpSB.Append("\ny los sustituirá con los que vienen en el programa de instalación de " + LibDefGen.CyretraName());
			tmpSB.Append("\nPresione el botón.  <" + ActionStr() + " Datos>para continuar con el proceso o el");
			tmpSB.Append("\nbotón <Cancelar> para salir sin efectuar cambios.");
			tmpSB.Append("\n\nNOTA: Una vez que el proceso se haya iniciado, no podrá ser cancelado.");
			Result = tmpSB.ToString();
			return Result;
		}//fin funcion reinstallinfo
		/// <summary>
		/// Función usada para informar en la ventana en que lugar del proceso importación/exportación
		/// se encuentra el proceso
		/// </summary>
		private String InstallInfo()
		{
			StringBuilder tmpSB;
			String Result = "";
			tmpSB = new StringBuilder();
			tmpSB.Append("En este momento se están CREANDO los registros de " + mModuleName);
			tmpSB.Append("\n que vienen en el programa de instalación de " + LibDefGen.CyretraName() + ".");
			tmpSB.Append("\n\nNOTA: Este proceso no puede ser cancelado.");
			Result = tmpSB.ToString();
			return Result;
		}//fin funcion installinfo

		/// <summary>
		/// Para la ejecucion del proceso del control
		/// </summary>
		private bool CancelProcess()
		{
			cltProgress.CancelProcess(mAction!=eActionImpExp.eAIE_Instalar);
			return false;
		}

		#endregion Funciones
		#region Eventos
		/// <summary>
		/// Para la ejecucion del proceso del control y el manejo de las excepciones
		/// </summary>
		private bool cltProgress_DoWork(object sender,LibProgressManager manager)
		{
			try
			{
				ProcessStep(manager);
			}
			catch (CyretraException ex)
			{
				LibExceptionDisplay.Show(ex, this, this.Title);
			}
			catch (Exception ex)
			{
				if (ex is AccessViolationException)
				{
					throw;
				}
				else
				{
					LibExceptionDisplay.Show(ex);
				}
			}
			return true;
		}

		/// <summary>
		/// Evento que se ejecuta cuando termina el proceso del control con volucramiento en el 
		/// GUI
		/// </summary>
		private void cltProgress_ProcessCompleted(object sender, LibProgressCompletedEventArgs e)
		{
			try
			{
				switch (e.Reason)
				{
					case LibProgressCompletedEventArgs.eReason.Completed:
						cltProgress.PrimaryMessage = "Finalizado";
						cltProgress.SecondaryMessage = String.Empty;
						if (e.ShowMessage)
						{
							LibNotifier.Success(this, "El proceso ha concluido");
							cltProgress.Visibility = Visibility.Collapsed;
							Close();
						};
						break;
					case LibProgressCompletedEventArgs.eReason.Canceled:
						if (e.ShowMessage)
						{
							LibNotifier.Information(this, "El proceso ha sido cancelado!", "Cancelado");
						}
						break;
				}
			}
			catch (CyretraException ex)
			{
				LibExceptionDisplay.Show(ex, this, this.Title);
			}
			catch (Exception ex)
			{
				if (ex is AccessViolationException)
				{
					throw;
				}
				else
				{
					LibExceptionDisplay.Show(ex);
				}
			}
		}
		/// <summary>
		/// Verifica si se ha pulsado alguna de las teclas especiales
		/// usa el siguiente orden: Procesar, Escape.
		/// </summary>
		private void CheckForSpecialKeys(object sender, KeyEventArgs e)
		{
			try
			{
				switch (e.Key)
				{
					case System.Windows.Input.Key.Escape:
						LibRoutedCommand.EscCommand.Execute(null);
						e.Handled = true;
						break;
					case System.Windows.Input.Key.F6:
						LibRoutedCommand.F6Command.Execute(null);
						e.Handled = true;
						break;
				}
			}
			catch (CyretraException ex)
			{
				LibExceptionDisplay.Show(ex, this, this.Title);
			}
			catch (Exception ex)
			{
				if (ex is AccessViolationException)
				{
					throw;
				}
				else
				{
					LibExceptionDisplay.Show(ex);
				}
			}
		}
		private void OnEscCommand(object sender, ExecutedRoutedEventArgs args)
		{
            try
            {
				Close();
				args.Handled = true;
			}
			catch (CyretraException ex)
			{
				LibExceptionDisplay.Show(ex, this, this.Title);
			}
			catch (Exception ex)
			{
				if (ex is AccessViolationException)
				{
					throw;
				}
				else
				{
					LibExceptionDisplay.Show(ex);
				}
			}
		}

		private void OnF6Command(object sender, ExecutedRoutedEventArgs args)
		{
            try
            {
				StartExecutionOfProcess();
				args.Handled = true;
			}
			catch (CyretraException ex)
			{
				LibExceptionDisplay.Show(ex, this, this.Title);
			}
			catch (Exception ex)
			{
				if (ex is AccessViolationException)
				{
					throw;
				}
				else
				{
					LibExceptionDisplay.Show(ex);
				}
			}
		}

		private void WriteFieldEvents()
		{
			cltProgress.DoWork += cltProgress_DoWork;
			cltProgress.ProcessCompleted += cltProgress_ProcessCompleted;
			Loaded += LibFrmImportExport_Loaded;
			this.PreviewKeyDown += CheckForSpecialKeys;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			try
			{
				if (cltProgress.Visibility.Equals(System.Windows.Visibility.Visible))
				{
					if (mAction != eActionImpExp.eAIE_Instalar)
					{
						CancelProcess();
					}
					else
					{
						e.Cancel = true;
					}
				}
				base.OnClosing(e);
			}
			catch (CyretraException ex)
			{
				LibExceptionDisplay.Show(ex, this, this.Title);
			}
			catch (Exception ex)
			{
				if (ex is AccessViolationException)
				{
					throw;
				}
				else
				{
					LibExceptionDisplay.Show(ex);
				}
			}
		}

		private void LibFrmImportExport_Loaded(Object sender, RoutedEventArgs e)
		{
            try
            {
                this.CommandBindings.Add(new CommandBinding(LibRoutedCommand.EscCommand, OnEscCommand));
				this.CommandBindings.Add(new CommandBinding(LibRoutedCommand.F6Command, OnF6Command));
				MoveFocus(new TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));

                //ejecución de instalacion directa(sin mostrar confirmaciones de ningún tipo)
                if (mAction == eActionImpExp.eAIE_Instalar)
                {
                    StartExecutionOfProcess();
                    cltProgress.Visibility = Visibility.Collapsed;
					this.Close();
				}
            }
			catch (CyretraException ex)
			{
				LibExceptionDisplay.Show(ex, this, this.Title);
			}
			catch (Exception ex)
			{
				if (ex is AccessViolationException)
				{
					throw;
				}
				else
				{
					LibExceptionDisplay.Show(ex);
				}
			}
		}

		/// <summary>
		/// Metodo para la ejecucion del proceso del control.
		/// </summary>
		private void StartExecutionOfProcess()
		{
			if (LibIO.FileExists(txtFileName.Text))
			{
				cltProgress.Visibility = Visibility.Visible;

                cltProgress.ShowPorcentLabel = false;
				cltProgress.RunProcess();
			}
			else
			{
				LibNotifier.Error(this, "El archivo especificado para la importación (" + txtFileName.Text + ") no fue proporcionado o no existe.", "Importación de Datos de " + mModuleName);
			}
		}

		#endregion Eventos
		#region Procedimientos


		/// <summary>
		/// Funciones que realiza el proceso de busqueda del archivo
		/// de exportación y hace las trnasacciones correspondientes
		/// </summary>
		private void ProcessStep(LibProgressManager refManager)
		{
			XmlDocument doc = new XmlDocument();
			StringBuilder vErrors = ImportAndValidateFile(refManager, doc);
			if (vErrors.Length > 0)
			{
				LibNotifier.Error(this, vErrors.ToString(), "Importación de Datos de " + mModuleName);
			}
			
			if (mAction == eActionImpExp.eAIE_Instalar || mAction == eActionImpExp.eAIE_Reinstalar)
			{
				LibXmlDataParse refXmlData = new LibXmlDataParse(doc);
                cltProgress.Maximum = refXmlData.Count();
                insImpExp.AddRecord(LibXml.CreateXmlReader(doc), refManager, mAction != eActionImpExp.eAIE_Instalar);
			}
		}

		private StringBuilder ImportAndValidateFile(LibProgressManager refManager, XmlDocument refXmlDocResult)
		{
			StringBuilder refError = new StringBuilder();

			LibXmlDataParse refXmlData = new LibXmlDataParse(insImpExp.ImportFile(FileName, FormatType));
			int count = 1;
			int countOfRecordsToParse = refXmlData.Count();
			string message = string.Empty;
			refXmlDocResult.AppendChild(refXmlDocResult.CreateElement("GpData"));
			cltProgress.Maximum = countOfRecordsToParse;

			foreach (XmlNode node in refXmlData.Doc.DocumentElement)
			{
				if (refManager.CancellationPending)
				{
					break;
				}

				insImpExp.VerifyIntegrityOfRecord(LibXml.CreateXmlReader(node), refXmlDocResult, refError);
				message = string.Format("Validando {0:n0} de {1:n0}", count, countOfRecordsToParse);
				refManager.ReportProgress(count, "Ejecutando por favor espere...", message, false);
				count++;
			}
			return refError;
		}
		#endregion Procedimientos
	}//fin de la clase
}//fin del namespace
