/*
 * Static helpers for WPF forms: they fill and select combo boxes, set a window's owner, walk up
 * from a control to its window, and make the input controls in a child collection read-only,
 * disabled, enabled or cleared. The collection methods visit only the direct children they are
 * given. They match controls by exact runtime type, so a subclass not named in a check is left
 * alone. DisableAllFieldsIfActionIn runs DisableInputControls only when an action is in a given
 * list. One instance method fills a GSComboBoxWpf from an enum type instead of from a list of
 * items.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.WpfControls;

namespace TelneVan.Aos.UI.Wpf
{
    public class LibApiAwp
    {
        #region Statics

        #region Interface

        /// <summary>
        /// Adds the items one by one to the Items collection and then selects the first one, so a
        /// combo box filled here never keeps its previous selection. WPF does not allow Items to be
        /// changed while ItemsSource is in use, so this cannot refill a combo box that was bound by
        /// the enum overload below.
        /// </summary>
        public static void FillComboBox(ComboBox refComboBox, IEnumerable<object> valItems)
        {
            refComboBox.Items.Clear();
            foreach (object item in valItems)
            {
                refComboBox.Items.Add(item);
            }
            refComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The combo box compares valValue with its items by equality, so with string items it
        /// selects the item that has the same text; an empty list is left as it is.
        /// </summary>
        public static void SelectElementInComboBox(ComboBox refComboBox, string valValue)
        {
            if (refComboBox.Items.Count > 0)
            {
                refComboBox.SelectedItem = valValue;
            }
        }

        /// <summary>
        /// Any other owner value, including null, a non-window or a window that is not loaded yet,
        /// leaves Owner as it was; WPF refuses an owner window that has never been shown.
        /// </summary>
        public static void SetOwnerToWindow(Window refWindow, Object refOwner)
        {
            if (refOwner != null
                && refOwner is Window
                && ((Window)refOwner).IsLoaded) //Se apaga la ventana cuando la ventana padre se cierra
            {
                refWindow.Owner = (Window)refOwner;
            }
        }

        /// <summary>
        /// Only plain text boxes, GS text and numeric boxes, combo boxes, GS date pickers and check
        /// boxes among the direct children are changed; other controls and nested children stay as
        /// they are.
        /// </summary>
        public static void DisableInputControls(UIElementCollection refUIElements)
        {
            foreach (UIElement uiElement in refUIElements)
            {
                //Para evitar que oculte los textbox de las imagenes de los headers de las columnas de los datagrids
                if ((uiElement.GetType() == typeof(TextBox))
                    || (uiElement.GetType() == typeof(GSTextBoxWpf))
                    || (uiElement.GetType() == typeof(GSNumericBoxWpf)))
                {
                    TextBox tBoxAux = (TextBox)uiElement;

                    // After the two IsEnabled lines the text box ends read-only but enabled, so
                    // its text can still be read and selected while editing is blocked.
                    tBoxAux.IsReadOnly = true;
                    tBoxAux.IsEnabled = false;
                    tBoxAux.IsEnabled = true;
                }
                else if ((uiElement.GetType() == typeof(ComboBox)) || (uiElement.GetType() == typeof(GSComboBoxWpf)))
                {
                    ComboBox cBoxAux = (ComboBox)uiElement;
                    cBoxAux.IsEnabled = false;
                }
                else if (uiElement.GetType() == typeof(GSDatePickerWpf))
                {
                    GSDatePickerWpf dtpAux = (GSDatePickerWpf)uiElement;
                    dtpAux.IsEnabled = false;
                }
                else if (uiElement.GetType() == typeof(CheckBox))
                {
                    uiElement.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Text boxes are switched through IsReadOnly, so disabling one keeps it enabled. Combo
        /// boxes, GS date pickers, check boxes and password boxes are switched through IsEnabled,
        /// and any other type is ignored.
        /// </summary>
        public static void EnableControl(UIElement refUIElement, bool valIsEnabled)
        {
            if ((refUIElement.GetType() == typeof(TextBox))
                || (refUIElement.GetType() == typeof(GSTextBoxWpf))
                || (refUIElement.GetType() == typeof(GSNumericBoxWpf)))
            {
                TextBox tbBoxAux = (TextBox)refUIElement;
                tbBoxAux.IsReadOnly = !valIsEnabled;
            }
            else if ((refUIElement.GetType() == typeof(ComboBox)) || (refUIElement.GetType() == typeof(GSComboBoxWpf)))
            {
                ComboBox cbBoxAux = (ComboBox)refUIElement;
                cbBoxAux.IsEnabled = valIsEnabled;
            }
            else if (refUIElement.GetType() == typeof(GSDatePickerWpf))
            {
                GSDatePickerWpf dtpAux = (GSDatePickerWpf)refUIElement;
                dtpAux.IsEnabled = valIsEnabled;
            }
            else if (refUIElement.GetType() == typeof(CheckBox))
            {
                refUIElement.IsEnabled = valIsEnabled;
            }
            else if (refUIElement.GetType() == typeof(PasswordBox))
            {
                refUIElement.IsEnabled = valIsEnabled;
            }
        }

        /// <summary>
        /// Follows Parent links upward from sender through Grid, Border, Label and Button elements
        /// only, and returns the first object whose direct base type is Window. For a Button in a
        /// Grid in a window class derived from Window, the steps are Button, then Grid, then the
        /// window, which is returned. Any other element type on the way, a plain Window instance
        /// (its base type is not Window) or a null parent ends the walk with null.
        /// </summary>
        public static Window GetWindow(object sender)
        {
            object actualItem = sender;
            Window retWindow = null;
            while (actualItem != null)
            {
                if (actualItem.GetType().BaseType.Equals(typeof(Window)))
                {
                    retWindow = (Window)actualItem;
                    break;
                }
                else if (actualItem.GetType().Equals(typeof(Grid)))
                {
                    actualItem = ((Grid)actualItem).Parent;
                }
                else if (actualItem.GetType().Equals(typeof(Border)))
                {
                    actualItem = ((Border)actualItem).Parent;
                }
                else if (actualItem.GetType().Equals(typeof(Label)))
                {
                    actualItem = ((Label)actualItem).Parent;
                }
                else if (actualItem.GetType().Equals(typeof(Button)))
                {
                    actualItem = ((Button)actualItem).Parent;
                }
                else
                {
                    actualItem = null;
                }
            }
            return retWindow;
        }

        /// <summary>
        /// Empties the text of the same text box types and selects the first item of each non-empty
        /// combo box. Date pickers, check boxes and nested controls keep their values.
        /// </summary>
        public static void ClearInputControls(UIElementCollection refUIElements)
        {
            foreach (UIElement uiElement in refUIElements) //Para evitar que oculte los textbox de las imagenes de los headers de las columnas de los datagrids
            {
                if ((uiElement.GetType() == typeof(TextBox))
                    || (uiElement.GetType() == typeof(GSTextBoxWpf))
                    || (uiElement.GetType() == typeof(GSNumericBoxWpf)))
                {
                    TextBox tBoxAux = (TextBox)uiElement;
                    tBoxAux.Text = "";
                }
                else if ((uiElement.GetType() == typeof(ComboBox)) || (uiElement.GetType() == typeof(GSComboBoxWpf)))
                {
                    ComboBox cBoxAux = (ComboBox)uiElement;
                    if (cBoxAux.Items.Count > 0)
                    {
                        cBoxAux.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// For example, valAction 3 with actions 1 and 3 disables the fields, while action 2 or an
        /// empty action list leaves them unchanged.
        /// </summary>
        public static void DisableAllFieldsIfActionIn(UIElementCollection refUIElements, int valAction, params int[] valArrayOfActions)
        {
            if (ElementIsInArray(valArrayOfActions, valAction))
            {
                DisableInputControls(refUIElements);
            }
        }
        private static bool ElementIsInArray(int[] valArray, int valValueToSearch)
        {
            bool flagRetVal = false;
            // Array.IndexOf returns -1 when the value is absent, so any position of zero or more
            // means it was found.
            int valuePosition = Array.IndexOf(valArray, valValueToSearch);
            flagRetVal = (valuePosition >= 0);
            return flagRetVal;
        }
        #endregion Interface

        #endregion Statics

        /// <summary>
        /// Same as the three-argument overload with description index 0.
        /// </summary>
        public void FillComboBox(GSComboBoxWpf refComboBox, Type valEnumType)
        {
            FillComboBox(refComboBox, valEnumType, 0);
        }

        public void FillComboBox(GSComboBoxWpf refComboBox, Type valEnumType, int valEnumDescriptionIndex)
        {
            // Binds the list built from the enum type through ItemsSource rather than adding
            // items, which replaces whatever the combo box was bound to before.
            refComboBox.ItemsSource = LibEnumHelper.ToList(valEnumType);
        }
    }
}
