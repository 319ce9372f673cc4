/*
 * Provides a WPF window for editing printer settings. It holds three bound child controls for
 * graphic print settings, the general margin and this computer's current printer, plus three child
 * controls that are only initialized. The constructor sets each bound control's action and
 * validation mode and the label of the store button. InitLookAndFeelAndSetValues then takes five
 * model objects, keeps their record lists, puts a single default record in place of any empty
 * list, and binds the first record of each bound list to its control. StoreRecord depends on the
 * model fields that only InitLookAndFeelAndSetValues assigns. On GuardarUpdate it copies the
 * control values back, saves three records through their models and reinitializes the print
 * settings library if all saves succeed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using System.Windows.Input;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.UI.Wpf;
using System.Windows.Controls.Primitives;
using TelneVan.Aos.Uil.PrnStt.Input;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.Uil.PrnStt
{
   public partial class LibFrmConfigPrnSttInput : LibFrmInputBase
   {
      /// <summary>
      /// Record lists taken from the models. After InitLookAndFeelAndSetValues each list holds at
      /// least one entry, and only entry [0] is used.
      /// </summary>
      IList<GraphPrnSettings> insGraphPrnSettings = null;
      IList<GraphPrnReportMargin> insGraphPrnReportMargin = null;
      IList<GraphPrnGeneralMargin> insGraphPrnGeneralMargin = null;
      IList<CurrentPrinter> insCurrentPrinter = null;
      IList<PrinterModel> insPrinterModel = null;
      /// <summary>
      /// Model objects from InitLookAndFeelAndSetValues. StoreRecord and Clear use them to clear,
      /// update or insert records.
      /// </summary>
      ILibView insGraphPrnSettingsModel = null;
      ILibView insGraphPrnReportMarginModel = null;
      ILibView insGraphPrnGeneralMarginModel = null;
      ILibView insCurrentPrinterModel = null;
      ILibView insPrinterModelModel = null;

      public LibFrmConfigPrnSttInput(string initRecordUserName, eAccionSR initAction, string initExtendedAction)
         : base(initRecordUserName, initAction, initExtendedAction)
      {
         InitializeComponent();
         try
         {
            gucGraphPrnSettings.Action = initAction;
            gucGraphPrnSettings.ExtendedAction = initExtendedAction;
            // Validations are turned off when the window only views or prints (Consultar or
            // Imprimir), so read-only use is never blocked by a validation rule.
            gucGraphPrnSettings.CancelValidations = initAction == eAccionSR.Consultar || initAction == eAccionSR.Imprimir;
            gucGraphPrnGeneralMargin.Action = initAction;
            gucGraphPrnGeneralMargin.ExtendedAction = initExtendedAction;
            gucGraphPrnGeneralMargin.CancelValidations = initAction == eAccionSR.Consultar || initAction == eAccionSR.Imprimir;
            gucCurrentPrinter.Action = initAction;
            gucCurrentPrinter.ExtendedAction = initExtendedAction;
            gucCurrentPrinter.CancelValidations = initAction == eAccionSR.Consultar || initAction == eAccionSR.Imprimir;
            
            // The leading underscore makes the first character a WPF access key. For example,
            // ExtendedAction "Guardar" gives the label "_Guardar", which can be triggered with
            // Alt+G.
            if (ExtendedAction.Length > 0)
               btnStore.Content = string.Format("_{0}", ExtendedAction);
            else
               btnStore.Content = string.Format("_{0}", LibEAccionSR.ToString(Action));

            // In Consultar mode nothing can be stored, so the button is collapsed and not just
            // disabled.
            if (Action == eAccionSR.Consultar)
            {
               btnStore.IsEnabled = false;
               btnStore.Visibility = Visibility.Collapsed;
            }
            // Events are wired only after the child controls have their action and validation
            // mode.
            InitializeEvents();
         }
         catch (CyretraException exc)
         {
            LibExceptionDisplay.Show(exc, this, Title);
         }
         catch (Exception exc)
         {
            // AccessViolationException is rethrown instead of shown. Every other exception is
            // displayed and the window stays open.
            if (exc is AccessViolationException)
               throw;
            LibExceptionDisplay.Show(exc);
         }
      }

      protected override void OnLoaded()
      {
         try
         {
            // Puts keyboard focus on the first focusable control when the window loads.
            MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
         }
         catch (CyretraException exc)
         {
            LibExceptionDisplay.Show(exc, this, Title);
         }
         catch (Exception exc)
         {
            if (exc is AccessViolationException)
               throw;
            LibExceptionDisplay.Show(exc);
         }
      }

      protected override void ResyncListOnClosing()
      {
         // Refreshes the owning search list so that it shows any changes made here, but only when
         // this window was opened from a LibFrmSearch.
         if (Owner != null && Owner is LibFrmSearch)
            (Owner as LibFrmSearch).ResyncList();
      }

      /// <summary>
      /// Clears only the three bound controls. The additional-info, advanced-settings and
      /// printer-model controls are left as they are.
      /// </summary>
      protected override void ClearAllControls()
      {
         gucGraphPrnSettings.ClearControl();
         gucGraphPrnGeneralMargin.ClearControl();
         gucCurrentPrinter.ClearControl();
      }

      protected override void DisableAllFields()
      {
         gucGraphPrnSettings.DisableControl();
         gucGraphPrnGeneralMargin.DisableControl();
         gucCurrentPrinter.DisableControl();
      }

      /// <summary>
      /// Returns true on every path. The result cannot report a failure.
      /// </summary>
      public bool InitLookAndFeelAndSetValues(
         LibGraphPrnSettingsIpl refGraphPrnSettings,
         LibGraphPrnReportMarginIpl refGraphPrnReportMargin,
         LibGraphPrnGeneralMarginIpl refGraphPrnGeneralMargin,
         LibCurrentPrinterIpl refCurrentPrinter,
         LibPrinterModelIpl refPrinterModel)
      {
         bool result = true;
         insGraphPrnSettingsModel = refGraphPrnSettings;
         insGraphPrnReportMarginModel = refGraphPrnReportMargin;
         insGraphPrnGeneralMarginModel = refGraphPrnGeneralMargin;
         insCurrentPrinterModel = refCurrentPrinter;
         insPrinterModelModel = refPrinterModel;

         // Keeps the models' own lists. The checks below replace a null or empty list with one
         // fresh record, so the [0] indexing further down cannot fail.
         insGraphPrnSettings = refGraphPrnSettings.ListGraphPrnSettings;
         insGraphPrnReportMargin = refGraphPrnReportMargin.ListGraphPrnReportMargin;
         insGraphPrnGeneralMargin = refGraphPrnGeneralMargin.ListGraphPrnGeneralMargin;
         insCurrentPrinter = refCurrentPrinter.ListCurrentPrinter;
         insPrinterModel = refPrinterModel.ListPrinterModel;

         if (refGraphPrnSettings.ListGraphPrnSettings == null || refGraphPrnSettings.ListGraphPrnSettings.Count == 0)
         {
            insGraphPrnSettings = new List<GraphPrnSettings>() { new GraphPrnSettings() };
         }

         if (refGraphPrnReportMargin.ListGraphPrnReportMargin == null || refGraphPrnReportMargin.ListGraphPrnReportMargin.Count == 0)
         {
            insGraphPrnReportMargin = new List<GraphPrnReportMargin>() { new GraphPrnReportMargin() };
         }

         if (refGraphPrnGeneralMargin.ListGraphPrnGeneralMargin == null || refGraphPrnGeneralMargin.ListGraphPrnGeneralMargin.Count == 0)
         {
            insGraphPrnGeneralMargin = new List<GraphPrnGeneralMargin>() { new GraphPrnGeneralMargin() };
         }

         if (refCurrentPrinter.ListCurrentPrinter == null || refCurrentPrinter.ListCurrentPrinter.Count == 0)
         {
            // A missing current-printer record defaults to this machine's name and its default
            // printer, with an empty PrinterModel. Because the model is empty, StoreRecord skips
            // inserting this record until a model is chosen.
            insCurrentPrinter = new List<CurrentPrinter>() { new CurrentPrinter() { MachineName = LibApp.MachineName(), PrinterName = LibPrintDevices.DefaultPrinter(), PrinterModel = string.Empty } };
         }         

         if (refPrinterModel.ListPrinterModel == null || refPrinterModel.ListPrinterModel.Count == 0)
         {
            insPrinterModel = new List<PrinterModel>() { new PrinterModel() };
         }
         // For PreparaInsertar, the first record of each list is reset through its model before it
         // is bound, so the controls start out blank.
         if (Action == eAccionSR.PreparaInsertar)
         {
            Clear();
         }

         // Only the first record of each list is bound. The report-margin and printer-model lists
         // are prepared and cleared but not bound to any control here.
         gucGraphPrnSettings.InitializeControl(insGraphPrnSettings[0], insGraphPrnSettingsModel, Action, ExtendedAction);
         gucGraphPrnGeneralMargin.InitializeControl(insGraphPrnGeneralMargin[0], insGraphPrnGeneralMarginModel, Action, ExtendedAction);
         gucCurrentPrinter.InitializeControl(insCurrentPrinter[0], insCurrentPrinterModel, Action, ExtendedAction);
         gucAditionalInfo.InitializeControl();
         gucAdvancedSettings.InitializeControl();
         gucPrinterModel.InitializeControl();
         // Runs after the records are bound, because it reads insGraphPrnSettings[0].
         SetLookAndFeelForCurrentRecord();
         
         ConfigScreenForPrnTextMode();
         
         return result;
      }

      private void SetLookAndFeelForCurrentRecord()
      {
         lblComputerName.Text = LibApp.MachineName();
         if (Action == eAccionSR.PreparaInsertar)
         {
            lneLastModified.Visibility = Visibility.Collapsed;
            lblTitleLastModified.Visibility = Visibility.Collapsed;
         }
         else
         {
            // The last-modified line shows the operator and date stored on the graphic-settings
            // record.
            lneLastModified.SetContent(insGraphPrnSettings[0].NombreOperador, insGraphPrnSettings[0].FechaUltimaModificacion);
         }
      }
      /// <summary>
      /// Passes the new validation mode on to the same three bound controls that the constructor
      /// set up.
      /// </summary>
      protected override void SetCancelValidations(bool valValue)
      {
         base.SetCancelValidations(valValue);
         gucGraphPrnSettings.CancelValidations = valValue;
         gucGraphPrnGeneralMargin.CancelValidations = valValue;
         gucCurrentPrinter.CancelValidations = valValue;
      }

      private void SetFormValuesFromNavigator(bool valClearRecord)
      {
         gucGraphPrnSettings.SetFormValuesFromNavigator(valClearRecord);
         gucGraphPrnGeneralMargin.SetFormValuesFromNavigator(valClearRecord);
         gucCurrentPrinter.SetFormValuesFromNavigator(valClearRecord);
         gucAdvancedSettings.SetFormValuesFromNavigator(valClearRecord);
      }

      /// <summary>
      /// Copies the values in the controls into each control's CurrentInstance. StoreRecord calls
      /// this first so that the models save what the user entered.
      /// </summary>
      private void SetNavigatorValuesFromForm()
      {
         gucGraphPrnSettings.SetNavigatorValuesFromForm();
         gucGraphPrnGeneralMargin.SetNavigatorValuesFromForm();
         gucCurrentPrinter.SetNavigatorValuesFromForm();
         gucAdvancedSettings.SetNavigatorValuesFromForm();
      }

      /// <summary>
      /// Resets the first record of each of the five lists through its own model. After the
      /// empty-list fallback, each Count is at least 1.
      /// </summary>
      private void Clear()
      {
         if (insGraphPrnSettings.Count > 0)
            insGraphPrnSettingsModel.Clear(insGraphPrnSettings[0]);
         if (insGraphPrnReportMargin.Count > 0)
            insGraphPrnReportMarginModel.Clear(insGraphPrnReportMargin[0]);
         if (insGraphPrnGeneralMargin.Count > 0)
            insGraphPrnGeneralMarginModel.Clear(insGraphPrnGeneralMargin[0]);
         if (insCurrentPrinter.Count > 0)
            insCurrentPrinterModel.Clear(insCurrentPrinter[0]);
         if (insPrinterModel.Count > 0)
            insPrinterModelModel.Clear(insPrinterModel[0]);
      }

      /// <summary>
      /// Saves the form and returns true only when every save succeeded. The window closes only
      /// when valStoreAndExit is set.
      /// </summary>
      protected override bool StoreRecord(bool valStoreAndExit)
      {
         StringBuilder result = new StringBuilder();
         bool store = false;
         string resultForInsert = string.Empty;
         // Only GuardarUpdate is handled. Every other action shows a warning and returns false.
         eAccionSR action = Action;
         switch (action)
         {
            case eAccionSR.GuardarUpdate:
               SetNavigatorValuesFromForm();
               // The current-printer record is updated when this computer already has one, and
               // inserted otherwise once it has a model; a new one without a model is skipped.
               if (LibCurrentPrinterIpl.CurrentPrinterExist())
               {
                  store = insCurrentPrinterModel.UpdateRecord(gucCurrentPrinter.CurrentInstance, eAccionSR.GuardarUpdate, out resultForInsert);
                  result.AppendLine(resultForInsert);
               }
               else
               {
                  // The || stops early. If PrinterModel is empty, InsertRecord is never called,
                  // store becomes true, and resultForInsert keeps its previous value (the initial
                  // empty string), so only a blank line is appended.
                  store = LibString.IsNullOrEmpty(gucCurrentPrinter.CurrentInstance.PrinterModel, true) || insCurrentPrinterModel.InsertRecord(gucCurrentPrinter.CurrentInstance, out resultForInsert);
                  result.AppendLine(resultForInsert);
               }
               // Every call has to succeed for the save to count as a success. The messages from
               // all calls are still gathered in result for the
               // error dialog.
               store &= insGraphPrnGeneralMarginModel.UpdateRecord(gucGraphPrnGeneralMargin.CurrentInstance, eAccionSR.GuardarUpdate, out resultForInsert);
               result.AppendLine(resultForInsert);
               store &= insGraphPrnSettingsModel.UpdateRecord(gucGraphPrnSettings.CurrentInstance, eAccionSR.GuardarUpdate, out resultForInsert);
               result.AppendLine(resultForInsert);
               
               
               if (store)
               {
                  // After a successful save, the print settings library is initialized again so
                  // that it picks up the stored records.
                  ChooseCurrentGlobalRecordsAgain();
                  if (valStoreAndExit)
                  {
                     // Action is set to Retornar before Close is called.
                     Action = eAccionSR.Retornar;
                     Close();
                  }
                  
               }
               else
               {
                  LibNotifier.ValidationError(Window.GetWindow(this), result.ToString(), "Configuración de Impresión");
               }
               // When the window stays open, focus goes back to the first field whether or not the
               // save succeeded.
               if (!valStoreAndExit)
               {
                  MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
               }
               break;

            default:
               LibNotifier.Warning(this, "Falta Programarlo para esta acción");
               break;
         }

         return store;
      }

      private void ConfigScreenForPrnTextMode()
      {
         // The text-mode tab is shown only for the products listed in CurrentProgramUsePrnTextMode
         // and is collapsed otherwise.
         if (CurrentProgramUsePrnTextMode())
         {
            tiTextMode.Visibility = Visibility.Visible;
         }
         else
         {
            tiTextMode.Visibility = Visibility.Collapsed;
         }
      }

      private bool CurrentProgramUsePrnTextMode()
      {
         // True when the running product matches any one of these six product initials.
         bool result = LibDefGen.IsProduct(LibProduct.GetInitialsRet()) ||
                              LibDefGen.IsProduct(LibProduct.GetInitialsIva()) ||
                              LibDefGen.IsProduct(LibProduct.GetInitialsSaw()) ||
                              LibDefGen.IsProduct(LibProduct.GetInitialsDer()) ||
                              LibDefGen.IsProduct(LibProduct.GetInitialsWinNomina()) ||
                              LibDefGen.IsProduct(LibProduct.GetInitialsAdmEcuador()); 
                              
         return result;
      }

      private void ChooseCurrentGlobalRecordsAgain()
      {
         // Reinitializes the print settings library through LibInitPrnSttLibrary.
         LibInitPrnSttLibrary.Initialize();
      }

   }
}
