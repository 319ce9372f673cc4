/*
 * Lets the user view and edit one report's print layout: four margins, an orientation, the paper
 * width and height, and whether letter paper is used, each with its own "set" flag.
 * InitializeControl must run first, because it stores the record and the model that every later
 * call reads and writes. SetFormValuesFromNavigator copies the record into the controls, and
 * SetNavigatorValuesFromForm copies the controls back into the same record. RestoreDefaultSettings
 * refills the controls from the record's Original values, and those reach the record only when the
 * form is later copied back.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Wpf;

namespace TelneVan.Aos.Uil.PrnStt.Input
{
    internal partial class GSGraphPrnReportMargin : UserControl
    {
        #region Propiedades
        /// <summary>
        /// Set by the owning window, which turns it on when the record is only being viewed or
        /// deleted.
        /// </summary>
        internal bool CancelValidations { get; set; }
        internal eAccionSR Action { get; set; }
        internal string ExtendedAction { get; set; }
        /// <summary>
        /// Comes from the model's MessageName and is used as the caption when a CyretraException is
        /// shown.
        /// </summary>
        internal string Title { get; private set; }
        /// <summary>
        /// The record being edited. Form values are written straight into this object, so it must
        /// be set by InitializeControl before any copy method runs.
        /// </summary>
        internal GraphPrnReportMargin CurrentInstance { get; set; }
        internal ILibView CurrentModel { get; set; }
        #endregion

        #region Constructor
        public GSGraphPrnReportMargin()
        {
            // The key handlers are attached right after InitializeComponent, because the numeric
            // controls they attach to exist only once the markup has loaded.
            InitializeComponent(); InitializeEvents();
        }
        #endregion

        #region Métodos

        private String RequiredFields()
        {
            return "";
        }

        internal void ClearControl()
        {
            // Passes every child of the main grid to the library, which empties the input
            // controls.
            TelneVan.Aos.UI.Wpf.LibApiAwp.ClearInputControls(gwMain.Children);            
        }

        internal void DisableControl()
        {
            TelneVan.Aos.UI.Wpf.LibApiAwp.DisableInputControls(gwMain.Children);
        }

        internal bool InitializeControl(object initInstance, ILibView initModel, eAccionSR initAction, String initExtendedAction)
        {
            bool result = true;
            // The cast throws InvalidCastException if initInstance is not a GraphPrnReportMargin,
            // so callers pass one element of a GraphPrnReportMargin list.
            CurrentInstance = ((GraphPrnReportMargin)initInstance);
            CurrentModel = initModel;
            Title = initModel.MessageName;
            Action = initAction;
            ExtendedAction = initExtendedAction;
            // Turns off every field when the action is Consultar or Eliminar, so the values loaded
            // next can be seen but not changed.
            TelneVan.Aos.UI.Wpf.LibApiAwp.DisableAllFieldsIfActionIn(gwMain.Children, (int)Action,
                new int[] {(int)eAccionSR.Consultar,(int)eAccionSR.Eliminar});
            // Only a new record is cleared through the model before display. Every other action
            // shows the stored values as they are.
            if (Action == eAccionSR.Nuevo)
            {
                SetFormValuesFromNavigator(true);
            }
            else
            {
                SetFormValuesFromNavigator(false);
            }
            // The report name can be edited only when the record is new. For every other action
            // the field stays read-only.
            TelneVan.Aos.UI.Wpf.LibApiAwp.EnableControl(txtReportName, Action == eAccionSR.Nuevo);
            SetLookAndFeelForCurrentRecord();
            // This is always true, because no step above sets it to false.
            return result;
        }

        private void SetLookAndFeelForCurrentRecord()
        {
            switch (Action)
            {
                case eAccionSR.Eliminar:
                case eAccionSR.Consultar:
                    break;
                default: break;
            }
        }

        internal void SetNavigatorValuesFromForm()
        {
            // Each IsChecked.Value call below needs its checkbox to hold true or false; an
            // undecided (null) state would make the call throw.
            CurrentInstance.ReportName = txtReportName.Text;
            CurrentInstance.UserSetTopMarginAsBool = chkUserSetTopMargin.IsChecked.Value;
            // Each numeric value goes through LibConvert.ToDec with 3 as its second argument, the
            // same 3 used when the value was loaded.
            CurrentInstance.UserTopMargin = LibConvert.ToDec(udUserTopMargin.Value, 3);
            CurrentInstance.UserSetLeftMarginAsBool = chkUserSetLeftMargin.IsChecked.Value;
            CurrentInstance.UserLeftMargin = LibConvert.ToDec(udUserLeftMargin.Value, 3);
            CurrentInstance.UserSetBottomMarginAsBool = chkUserSetBottomMargin.IsChecked.Value;
            CurrentInstance.UserBottomMargin = LibConvert.ToDec(udUserBottomMargin.Value, 3);
            CurrentInstance.UserSetRightMarginAsBool = chkUserSetRightMargin.IsChecked.Value;
            CurrentInstance.UserRightMargin = LibConvert.ToDec(udUserRightMargin.Value, 3);
            CurrentInstance.UserSetOrientationAsBool = chkUserSetOrientation.IsChecked.Value;
            // The orientation is read from the two radio buttons, not from the orientation
            // checkbox, which only sets the "set" flag.
            CurrentInstance.UserOrientationAsEnum = GetOrientationValue();
            CurrentInstance.UserUseLetterPaperSizeAsBool = chkUserUseLetterPaperSize.IsChecked.Value;
            CurrentInstance.UserSetPaperWidthAsBool = chkUserSetPaperWidth.IsChecked.Value;
            CurrentInstance.UserPaperWidth = LibConvert.ToDec(udUserPaperWidth.Value, 3);
            CurrentInstance.UserSetPaperHeightAsBool = chkUserSetPaperHeight.IsChecked.Value;
            CurrentInstance.UserPaperHeight = LibConvert.ToDec(udUserPaperHeight.Value, 3);
        }

        internal void SetFormValuesFromNavigator(bool valClearRecord)
        {
            // When the flag is true, the model resets the record itself, and that reset is what
            // the controls display. After a successful insert this readies an empty record for the
            // next entry.
            if (valClearRecord)
            {
                CurrentModel.Clear(CurrentInstance);
            }
            // The controls are emptied first, so no value from an earlier record can remain in a
            // field that the assignments below do not reach.
            ClearControl();
            txtReportName.Text = CurrentInstance.ReportName;
            chkUserSetTopMargin.IsChecked = CurrentInstance.UserSetTopMarginAsBool;
            // The decimal goes through a three-decimal string to reach the value the control
            // needs, e.g. 1.23456 becomes "1.235" and then 1.235.
            udUserTopMargin.Value = (LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.UserTopMargin, 3)));
            chkUserSetLeftMargin.IsChecked = CurrentInstance.UserSetLeftMarginAsBool;
            udUserLeftMargin.Value = (LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.UserLeftMargin, 3)));
            chkUserSetBottomMargin.IsChecked = CurrentInstance.UserSetBottomMarginAsBool;
            udUserBottomMargin.Value = (LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.UserBottomMargin, 3)));
            chkUserSetRightMargin.IsChecked = CurrentInstance.UserSetRightMarginAsBool;
            udUserRightMargin.Value = (LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.UserRightMargin, 3)));
            chkUserSetOrientation.IsChecked = CurrentInstance.UserSetOrientationAsBool;
            SetOrientationValue(this.CurrentInstance.UserOrientationAsEnum);
            chkUserUseLetterPaperSize.IsChecked = CurrentInstance.UserUseLetterPaperSizeAsBool;
            chkUserSetPaperWidth.IsChecked = CurrentInstance.UserSetPaperWidthAsBool;
            udUserPaperWidth.Value = (LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.UserPaperWidth, 3)));
            chkUserSetPaperHeight.IsChecked = CurrentInstance.UserSetPaperHeightAsBool;
            udUserPaperHeight.Value = ( LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.UserPaperHeight, 3)));
            RealizaLosCalculos();
        }

        private void InitializeEvents()
        {
            // One handler serves all six numeric fields, so each of them ignores the Delete key in
            // the same way.
            this.udUserBottomMargin.PreviewKeyDown += NumericUpDown_PreviewKeyDown;
            this.udUserLeftMargin.PreviewKeyDown += NumericUpDown_PreviewKeyDown;
            this.udUserPaperHeight.PreviewKeyDown += NumericUpDown_PreviewKeyDown;
            this.udUserPaperWidth.PreviewKeyDown += NumericUpDown_PreviewKeyDown;
            this.udUserRightMargin.PreviewKeyDown += NumericUpDown_PreviewKeyDown;
            this.udUserTopMargin.PreviewKeyDown += NumericUpDown_PreviewKeyDown;
        }

        private void RealizaLosCalculos()
        {
            switch (this.Action)
            {
                case eAccionSR.Consultar:
                    break;
                default: break;
            }
        }

        private ePageOrientation GetOrientationValue()
        {
            // Any state other than a checked landscape button gives Portrait.
            ePageOrientation result = ePageOrientation.Portrait;
            if (rdbLandscape.IsChecked.Value == true)
            {
                result = ePageOrientation.Landscape;
            }
            return result;
        }
        private void SetOrientationValue(ePageOrientation valValue)
        {
            // Any value other than Landscape selects the portrait button, so a single choice is
            // shown for every enum value.
            if (valValue == ePageOrientation.Landscape)
            {
                rdbLandscape.IsChecked = true;
            }
            else
            {
                rdbPortrait.IsChecked = true;
            }
        }

        /// <summary>
        /// Fills the controls from the record's Original fields but leaves the record unchanged.
        /// The defaults are stored only if the form is saved afterwards.
        /// </summary>
        internal void RestoreDefaultSettings()
        {
            ClearControl();
            // The report name keeps its current value, because there is no Original counterpart
            // for it.
            txtReportName.Text = CurrentInstance.ReportName;
            chkUserSetTopMargin.IsChecked = (CurrentInstance.OriginalSetTopMarginAsBool);
            udUserTopMargin.Value = LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.OriginalTopMargin, 3));
            chkUserSetLeftMargin.IsChecked = (CurrentInstance.OriginalSetLeftMarginAsBool);
            udUserLeftMargin.Value = (LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.OriginalLeftMargin, 3)));
            chkUserSetBottomMargin.IsChecked = (CurrentInstance.OriginalSetBottomMarginAsBool);
            udUserBottomMargin.Value = (LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.OriginalBottomMargin, 3)));
            chkUserSetRightMargin.IsChecked = (CurrentInstance.OriginalSetRightMarginAsBool);
            udUserRightMargin.Value = (LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.OriginalRightMargin, 3)));
            chkUserSetOrientation.IsChecked = (CurrentInstance.OriginalSetOrientationAsBool);
            SetOrientationValue(CurrentInstance.OriginalOrientationAsEnum);
            chkUserUseLetterPaperSize.IsChecked = CurrentInstance.OriginalUseLetterPaperSizeAsBool;
            chkUserSetPaperWidth.IsChecked = (CurrentInstance.OriginalSetPaperWidthAsBool);
            udUserPaperWidth.Value = (LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.OriginalPaperWidth, 3)));
            chkUserSetPaperHeight.IsChecked = (CurrentInstance.OriginalSetPaperHeightAsBool);
            udUserPaperHeight.Value = (LibConvert.ToDec(LibConvert.
                ToStr(CurrentInstance.OriginalPaperHeight, 3)));
            RealizaLosCalculos();
        }
        #endregion

        #region EventHandlers
        private void NumericUpDown_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Delete)
                {
                    // Marking the preview event as handled stops the Delete key from reaching the
                    // numeric control, so the key cannot clear the field.
                    e.Handled = true;
                }
            }
            catch(CyretraException exc)
            {
                LibExceptionDisplay.Show(exc, this.Title);
            }
            catch(Exception exc)
            {
                // An access violation is rethrown, while every other exception is only shown to
                // the user.
                if (exc is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }
        #endregion
    }
}
