/*
 * Backs a printer-settings screen with three ribbon actions: print a test page, print horizontal
 * and optional vertical rules, and open a printing-tips editor. InitializeCommands creates the
 * three relay commands. InitializeRibbon wraps them into buttons at the front of the first ribbon
 * group, so the commands must already exist when the ribbon is built. Both print paths check the
 * stored printer selection through CurrentPrinterViewModel, ask the user to confirm, and send
 * their output between opening and closing a LibImp printer handle. The class also lists the
 * text-mode report files found in the printing format directory.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PrnStt;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.ARRpt.Reports;
using System;
using System.Collections.Generic;
using System.IO;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Ccl.PrnStt;
namespace TelneVan.Aos.Uil.PrnStt.ViewModel
{
    public class ConfigPrnAditionalInfoViewModel:LibGenericViewModel
    {
        /// <summary>
        /// Property name used when raising change notifications for AvailablesTextModeReports.
        /// </summary>
        public const string AvailablesTextModeReportsPropertyName = "AvailablesTextModeReports";
        #region Overrides of LibGenericViewModel
        public override string ModuleName
        {
            get
            {
                return "Información Adicional";
            }
        }
        #endregion

        /// <summary>
        /// Rebuilt on every read by scanning the printing format directory with an empty prefix, so
        /// files added or removed on disk appear the next time a binding reads it; a missing
        /// directory yields an empty list.
        /// </summary>
        public List<string> AvailablesTextModeReports
        {
            get
            {
                return this.ListOfIDFileNameWithPattern(string.Empty);
            }
        }
        #region Commands
        /// <summary>
        /// Assigned in InitializeCommands and copied into the ribbon button data when that data is
        /// built, so it must be assigned before InitializeRibbon runs or the button gets a null
        /// command.
        /// </summary>
        public TelneVan.Aos.UI.Mvvm.Command.RelayCommand ImprimirPaginaPruebaCommand
        {
            get;
            private set;
        }
        public TelneVan.Aos.UI.Mvvm.Command.RelayCommand ImprimirReglasCommand
        {
            get;
            private set;
        }
        public TelneVan.Aos.UI.Mvvm.Command.RelayCommand TipsImpresionCommand
        {
            get;
            private set;
        }
        #endregion
        #region Constructors
        public ConfigPrnAditionalInfoViewModel()
        {
        }
        #endregion
        
        protected override void InitializeLookAndFeel()
        {
            base.InitializeLookAndFeel();
        }
        #region About Action Commands
        /// <summary>
        /// The Command reference is read at this moment; replacing the command property later does
        /// not update a button already built.
        /// </summary>
        private LibRibbonButtonData CreateAccionRibbonButtonImprimirPaginaPrueba()
        {
            LibRibbonButtonData result = new LibRibbonButtonData();
            result.Command = this.ImprimirPaginaPruebaCommand;
            result.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/print.png", UriKind.Relative);
            result.Label = "Imprimir Página de Prueba";
            result.ToolTipDescription = string.Format("Imprimir página de Prueba");
            result.ToolTipTitle = "Ejecutar Acción";
            return result;
        }
        private LibRibbonButtonData CreateAccionRibbonButtonImprimirReglas()
        {
            LibRibbonButtonData result = new LibRibbonButtonData();
            result.Command = this.ImprimirReglasCommand;
            result.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/print.png", UriKind.Relative);
            result.Label = "Imprimir Reglas";
            result.ToolTipDescription = string.Format("Imprimir Reglas");
            result.ToolTipTitle = "Ejecutar Acción";
            return result;
        }
        /// <summary>
        /// Uses the report image, unlike the two print buttons, because this action opens an editor
        /// rather than printing.
        /// </summary>
        private LibRibbonButtonData CreateAccionRibbonButtonTipsImpresion()
        {
            LibRibbonButtonData result = new LibRibbonButtonData();
            result.Command = this.TipsImpresionCommand;
            result.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/report.png", UriKind.Relative);
            result.Label = "Tips de Impresión";
            result.ToolTipDescription = string.Format("Tips de Impresión");
            result.ToolTipTitle = "Ejecutar Acción";
            return result;
        }
        #endregion
        #region Validation Commands
        /// <summary>
        /// All three CanExecute checks return true, so the buttons stay enabled; printer readiness
        /// is checked inside PrintTestPage and PrintRules, where the user gets a message instead.
        /// </summary>
        private bool CanExecuteImprimirPaginaPruebaCommand()
        {
            return true;
        }
        private bool CanExecuteImprimirReglasCommand()
        {
            return true;
        }
        private bool CanExecuteTipsImpresionCommand()
        {
            return true;
        }
        #endregion
        #region Execution Commands
        /// <summary>
        /// AccessViolationException is rethrown unchanged so it still reaches the caller; any other
        /// exception from printing or its dialogs is shown through LibMessages.RaiseError and goes
        /// no further. The other two handlers follow the same pattern.
        /// </summary>
        private void ExecuteImprimirPaginaPruebaCommand()
        {
            try
            {
                this.PrintTestPage();
            }
            catch (System.AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        private void ExecuteImprimirReglasCommand()
        {
            try
            {
                this.PrintRules();
            }
            catch (System.AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        private void ExecuteTipsImpresionCommand()
        {
            try
            {
                #region TileAction Event Handlers
                // A new tips view model is created on every click, so no state carries over
                // between openings.
                PrintTipsViewModel vm = new PrintTipsViewModel();
                LibMessages.EditViewModel.ShowEditor(vm, true);
                #endregion
            }
            catch (System.AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        #endregion

        /// <summary>
        /// Inserts at indices 0, 1 and 2 of the first group on the first tab, so the three buttons
        /// appear in this order ahead of the base controls. This needs the base call to have
        /// created at least one tab holding at least one group, or the indexing throws.
        /// </summary>
        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            #region data for button action for RibbonGroup Acciones, on Tab Acciones
            base.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, this.CreateAccionRibbonButtonImprimirPaginaPrueba());
            #endregion
            #region data for button action for RibbonGroup Acciones, on Tab Acciones
            base.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(1, this.CreateAccionRibbonButtonImprimirReglas());
            #endregion
            #region data for button action for RibbonGroup Acciones, on Tab Acciones
            base.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(2, this.CreateAccionRibbonButtonTipsImpresion());
            #endregion
        }
        /// <summary>
        /// The base commands are set up first; each new command pairs an Execute method of this
        /// class with its matching CanExecute method.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            #region TileAction Commands inicialization
            this.ImprimirPaginaPruebaCommand = new TelneVan.Aos.UI.Mvvm.Command.RelayCommand(new Action(this.ExecuteImprimirPaginaPruebaCommand), new Func<bool>(this.CanExecuteImprimirPaginaPruebaCommand));
            #endregion
            #region TileAction Commands inicialization
            this.ImprimirReglasCommand = new TelneVan.Aos.UI.Mvvm.Command.RelayCommand(new Action(this.ExecuteImprimirReglasCommand), new Func<bool>(this.CanExecuteImprimirReglasCommand));
            #endregion
            #region TileAction Commands inicialization
            this.TipsImpresionCommand = new TelneVan.Aos.UI.Mvvm.Command.RelayCommand(new Action(this.ExecuteTipsImpresionCommand), new Func<bool>(this.CanExecuteTipsImpresionCommand));
            #endregion
        }

        #region Metodos internos
        /// <summary>
        /// Lists .ID files whose names start with the uppercased prefix and turns each name into a
        /// label. It strips the prefix and the extension, turns underscores into spaces, skips any
        /// name containing HOJA2, removes HOJA1 and trims. Example: prefix RPT and file
        /// RPT_VENTAS_HOJA1.ID give _VENTAS_HOJA1, then " VENTAS HOJA1", then VENTAS;
        /// RPT_VENTAS_HOJA2.ID is left out.
        /// </summary>
        private List<string> ListOfIDFileNameWithPattern(string valPattern)
        {
            List<string> result = new List<string>();
            valPattern = LibString.UCase(valPattern);
            FileInfo[] arrayOfFiles = ArrayOfFilesInPath(LibWorkPaths.PrintingFormatDir, "ID", valPattern + "*");
            // ArrayOfFilesInPath returns null when the directory is missing; in that case the
            // empty list is returned rather than null.
            if (arrayOfFiles != null)
            {
                foreach (FileInfo fileInfo in arrayOfFiles)
                {
                    string item = fileInfo.Name;
                    item = LibString.Replace(item, valPattern, "");
                    item = LibString.Replace(item, fileInfo.Extension, "");
                    item = LibString.Replace(item, "_", " ");
                    if (LibString.InStr(item, "HOJA2", false) == -1)
                    {
                        item = LibString.Delete(item, "HOJA1", false);
                        item = LibString.Trim(item);
                        result.Add(item);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Joins pattern and extension into one search mask, so * and ID give *.ID. Returns null,
        /// not an empty array, when the directory does not exist, so callers must test for null.
        /// </summary>
        public static FileInfo[] ArrayOfFilesInPath(string valPath, string valWithThisExtension, string valWhitThisPattern)
        {
            FileInfo[] arrayOfFiles = null;
            if (LibIO.DirExists(valPath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(valPath);
                arrayOfFiles = dirInfo.GetFiles(valWhitThisPattern + "." + valWithThisExtension);
            }
            return arrayOfFiles;
        }

        /// <summary>
        /// Nothing is sent until a printer is selected, it supports text mode and the user
        /// confirms. The horizontal rule prints first; the vertical rule follows two blank lines
        /// only if the user confirms a second prompt. The finally block closes the handle even when
        /// printing or the second prompt throws, so a failed run does not leave it open.
        /// </summary>
        private void PrintRules()
        {
            // Read before the selection check so the same name can appear in the alert and the
            // confirmation text.
            string printerName = LibImp.PrinterName;
            if (CurrentPrinterViewModel.CurrentPrinterIsSelected())
            {
                if (LibImp.CanPrintInTextMode == false)
                {
                    LibMessages.MessageBox.Alert(this, "La impresora '" + printerName + "' no admite impresión en Modo Texto.", "Impresión de Reglas");
                    return;
                }
                if (LibMessages.MessageBox.YesNo(this, "Se procederá a imprimir las Reglas (Horizontal y Vertical) en la impresora " + printerName + ".\n\nDesea Continuar?", "Impresión de Reglas"))
                {
                    LibImp.InitializePrinterFileHandle(printerName, "Reglas");
                    try
                    {
                        LibImp.PrintHorizontalRule(false);
                        if (LibMessages.MessageBox.YesNo(this, "Desea imprimir la Regla Vertical?", "Impresión de Reglas"))
                        {
                            LibImp.WriteLn(string.Empty);
                            LibImp.WriteLn(string.Empty);
                            LibImp.PrintVerticalRule();
                        }
                    }
                    finally
                    {
                        LibImp.ClosePrinterFileHandle();
                    }
                }
            }
            else
            {
                LibMessages.MessageBox.Error(this, "Aún no ha sido escogida la impresora.\n" + MsgForLocateOptionChoosePrinter() + "\n\nEste proceso será cancelado.", "Imprimir Reglas");
            }
        }
        /// <summary>
        /// Same flow as PrintRules, with one print call between opening and closing the handle; its
        /// dialogs are shown with a null owner instead of this view model.
        /// </summary>
        private void PrintTestPage()
        {
            string printerName = LibImp.PrinterName;
            if (CurrentPrinterViewModel.CurrentPrinterIsSelected())
            {
                if (LibImp.CanPrintInTextMode == false)
                {
                    LibMessages.MessageBox.Alert(null, "La impresora '" + printerName + "' no admite impresión en Modo Texto.", "Impresión de Página de Prueba");
                    return;
                }
                if (LibMessages.MessageBox.YesNo(null, "Se procederá a imprimir la Página de Prueba en la impresora " + printerName + ".\n\nDesea Continuar?", "Impresión de Página de Prueba"))
                {
                    LibImp.InitializePrinterFileHandle(printerName, "Página de Prueba");
                    try
                    {
                        LibImp.PrintTestPage();
                    }
                    finally
                    {
                        LibImp.ClosePrinterFileHandle();
                    }
                }
            }
            else
            {
                LibMessages.MessageBox.Error(null, "Aún no ha sido escogida la impresora.\n" + MsgForLocateOptionChoosePrinter() + "\n\nEste proceso será cancelado.", "Imprimir Página de Prueba");
            }
        }
        /// <summary>
        /// Returns the directions to the Choose Printer option. The two texts differ only in the
        /// menu path, chosen by the session platform architecture. The text starts with a line
        /// break, so callers that already add one get a blank line before it.
        /// </summary>
        public static string MsgForLocateOptionChoosePrinter()
        {
            string msg = string.Empty;
            if (LibSessionParameters.PlatformArchitecture == PlatformArchitecture.WindowsClassic)
            {
                msg = "\nPara accesar a la opción de Escoger Impresora, debe dirigirse al menú 'Configuración de Sistema' y seleccionar la opción 'Configuración de Impresión'. Una vez allí presione el botón 'Escoger Impresora'";
            }
            else
            {
                msg = "\nPara accesar a la opción de Escoger Impresora, debe dirigirse al menú G -> 'Configuración de Sistema' y seleccionar la opción 'Configuración de Impresión'. Una vez allí presione el botón 'Escoger Impresora'";
            }
            return msg;
        }
        #endregion
    }
}
