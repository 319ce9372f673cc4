/*
 * Runs a foreign-key lookup window bound to a LibFKRetrivalViewModel, which serves as the
 * DataContext and asks the window to close through RequestClose. Page Up and Page Down page the
 * results through navigator and return focus to the grid. Shift+F4 runs SwitchFocusCommand, which
 * toggles keyboard focus between the search control gsSch and the grid dgGrid. When the window
 * closes without a confirmed result, the view model is told to select a default and its
 * DialogResult is set to true. Handlers rethrow AccessViolationException and show other exceptions
 * through LibMessages.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Uil;
using Microsoft.Windows.Controls.Ribbon;
using TelneVan.Aos.UI.WpfControls;

namespace TelneVan.Aos.UI {
    public partial class LibFKRetrivalView : LibFrmGeneric {

        public RelayCommand SwitchFocusCommand { get; private set; }

        public LibFKRetrivalView(LibFKRetrivalViewModel
                initViewModel) {
            InitializeComponent();
            DataContext = initViewModel;
            initViewModel.RequestClose +=
                    OnViewModelRequestClose;
            this.PreviewKeyDown += OnPreviewKeyDown;
            // InitializeCommands must run first, because the KeyBinding built in
            // InitializeLookAndFeel captures the value of SwitchFocusCommand when it is created
            // and would otherwise hold null.
            InitializeCommands();
            InitializeLookAndFeel();
        }

        private void InitializeCommands() {
            SwitchFocusCommand = new RelayCommand(ExecuteSwitchFocusCommand);
        }

        #region Private Methods

        void InitializeLookAndFeel() {
            if (InputBindings != null) {
                InputBindings.Add(new KeyBinding { Key = Key.F4,
                    Modifiers = ModifierKeys.Shift, Command = SwitchFocusCommand });
            }
            // The "HelpContent" border from the resources is wrapped in a LibRibbonHelpButton and
            // becomes the ribbon's help pane.
            Border helpContentBorder = (Border)FindResource("HelpContent");
            if (helpContentBorder!=null) {
                LibRibbonHelpButton button = new LibRibbonHelpButton();
                button.Child = helpContentBorder;
                ribbon.HelpPaneContent = button;
            }
        }
        #endregion
        #region Event Handlers

        void OnPreviewKeyDown(object sender, KeyEventArgs e) {
            try {

            // Key.Prior is Page Up and Key.Next is Page Down; marking them handled keeps the grid
            // from also scrolling on its own.
            if (e.Key == Key.Prior) {
                navigator.MovePreviousPage();
                e.Handled = true;
                FocusManager.SetFocusedElement(this, dgGrid);
                // SOLUCION TEMPORAL - se sale del grid 
                dgGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            } else if (e.Key == Key.Next) {
                navigator.MoveNextPage();
                e.Handled = true;
                FocusManager.SetFocusedElement(this, dgGrid);
                // SOLUCION TEMPORAL - se sale del grid 
                dgGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            } else if (e.Key == Key.Down || e.Key == Key.Up ||
                    e.Key == Key.Left || e.Key == Key.Right) {
                // This branch acts only when the grid element itself has focus rather than one of
                // its cells; focus is then pushed one step into its content. The key is left
                // unhandled, so it still goes on to the grid.
                if (dgGrid.IsFocused && dgGrid.IsKeyboardFocusWithin) {
                    dgGrid.MoveFocus(new TraversalRequest(
                            FocusNavigationDirection.Right));// SOLUCION TEMPORAL
                }
            }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception Ex) {
                LibMessages.RaiseError.ShowError(Ex);
            }
        }

        void OnViewModelRequestClose(object sender, EventArgs e) {
            try {
            LibFKRetrivalViewModel vMod = sender as LibFKRetrivalViewModel;
            // Setting DialogResult closes a window shown with ShowDialog and hands the value back
            // to the caller. On a window that is not modal, setting it throws
            // InvalidOperationException, so Close is called instead.
            if (IsModal() && vMod != null) {
                DialogResult = vMod.DialogResult;
            } else {
                Close();
            }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception Ex) {
                LibMessages.RaiseError.ShowError(Ex, Title);
            }
        }

        protected override void OnClosing(CancelEventArgs e) {
            try {
            LibFKRetrivalViewModel viewModel = DataContext as LibFKRetrivalViewModel;
            // This covers a close without a confirmed result, such as the title-bar button. The
            // view model selects a default if it needs one, and its result is then forced to true.
            if (!viewModel.DialogResult) {
                viewModel.SelectDefaultIfNecesary();
                viewModel.DialogResult = true;
            }
            // The base call runs after the view model is updated, so Closing subscribers see the
            // final result.
            base.OnClosing(e);
            }
            catch (AccessViolationException) {
                throw;
            }
            catch (Exception Ex) {
                LibMessages.RaiseError.ShowError(Ex, Title);
            }
        }

        private void RibbonButton_Click(object sender, RoutedEventArgs e) {
            try {
            // The ribbon button triggers the same search that the search control runs itself.
            gsSch.ExecuteSearch();// funciona para que el boton ejecute el search
            } catch (AccessViolationException) {
                throw;
            } catch (Exception Ex) {
                LibMessages.RaiseError.ShowError(Ex);
            }
        }

        #endregion
        #region private methods

        private void ExecuteSwitchFocusCommand() {
            try {
            // If focus is inside the search control, it moves to the grid. In every other case,
            // including focus in the grid, it moves to the search control, so the last two
            // branches act the same.
            if (gsSch.IsKeyboardFocused || gsSch.IsKeyboardFocusWithin) {
                FocusManager.SetFocusedElement(this, dgGrid);
                // SOLUCION TEMPORAL - se sale del grid 
                dgGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            } else if (dgGrid.IsKeyboardFocused || dgGrid.IsKeyboardFocusWithin) {
                FocusManager.SetFocusedElement(this, gsSch);
                gsSch.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            } else {
                FocusManager.SetFocusedElement(this, gsSch);
                gsSch.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception Ex) {
                LibMessages.RaiseError.ShowError(Ex);
            }
        }

        #endregion
    }
}
