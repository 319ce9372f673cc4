/*
 * Tracks open windows in a static dictionary keyed by their DataContext, so callers can tell
 * whether a form is already open for an action and bring it forward. Registration hooks Closed so
 * the entry is removed when the window closes. Input view models are keyed by type and action,
 * with their Id added for duplication. Other notifying contexts are keyed by type, the print
 * action and a Guid. A window whose DataContext fits neither gets an empty key, and all such
 * windows share that one slot.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Mvvm {
    public static class LibWindowsManager{
        static private Dictionary<string, Window> _OpenedWindows = new Dictionary<string, Window>();

        public static void RegisterOpenWindow(Window valWindow){
            if (valWindow != null){
                // A new Guid is assigned on every registration, so notifying contexts always get a
                // distinct key.
                if (valWindow.DataContext is ILibNotifyOpenWindow){
                        ((ILibNotifyOpenWindow)valWindow.DataContext).Id = Guid.NewGuid();
                }
                string key = GetWindowsKey(valWindow);
                // If the key is already present, the new window is neither stored nor hooked to
                // Closed.
                if (!_OpenedWindows.ContainsKey(key)){
                    _OpenedWindows.Add(key,valWindow);
                    valWindow.Closed += OnWindowClosed;
                }
            }
        }

        public static bool IsOpenForAction(Window valWindow,string valAction){
            bool result = false;
            if (valWindow != null){
                string windowKey = GetWindowsKey(valWindow);
                if (_OpenedWindows.ContainsKey(windowKey) && _OpenedWindows[windowKey] != null){
                    // True only when the registered window's current action description equals the
                    // requested one.
                    if (LibString.S1IsEqualToS2(valAction,GetActionForOpenWindow(valWindow))){
                        result = true;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Generic and report view models always report false; any other window reports true when
        /// it is registered for delete, update, insert or query.
        /// </summary>
        public static bool IsOpenForOnRecordAction(Window valWindow)
        {
            if (valWindow.DataContext is LibGenericViewModel || valWindow.DataContext is LibReportsViewModel) {
                return false;
            }
            return (IsOpenForAction(valWindow, eAccionSR.Eliminar.GetDescription()) ||
                    IsOpenForAction(valWindow, eAccionSR.Actualizar.GetDescription()) ||
                    IsOpenForAction(valWindow, eAccionSR.Insertar.GetDescription()) ||
                    IsOpenForAction(valWindow, eAccionSR.Consultar.GetDescription()));
        }

        public static void BringToFront(Window valWindow){
            if (valWindow != null){
                string key = GetWindowsKey(valWindow);
                if (_OpenedWindows.ContainsKey(key)){
                    Window windowOpen = _OpenedWindows[key];
                    if (windowOpen != null){
                        windowOpen.WindowState = WindowState.Normal;
                        windowOpen.Activate();
                        windowOpen.Focus();
                    }
                }
            }
        }

        private static void OnWindowClosed(object sender, EventArgs e){
            try {
                // The key is rebuilt from the window's current DataContext, so it must still match
                // the one used at registration for the entry to be removed.
                string key = GetWindowsKey(sender as Window);
                if (_OpenedWindows.ContainsKey(key)) {
                    _OpenedWindows[key].Closed -= OnWindowClosed;
                    _OpenedWindows.Remove(key);
                }
            } catch (Exception) {                
            }
        }

       
        private static string GetActionForOpenWindow(Window valWindow){
            string actionWindow = string.Empty;
            ILibInputViewModel input = (valWindow.DataContext as ILibInputViewModel);
            if (input != null) {
                actionWindow = input.Action.GetDescription();
            }
            return actionWindow;
        }

        private static string GetWindowsKey(Window valWindow) {            
            string key = string.Empty;
            ILibInputViewModel input = (valWindow.DataContext as ILibInputViewModel);
            if (input != null){
                // Adding the Id lets several Duplicar forms of the same type be open at once;
                // every other action allows one window per type, as in "{type}_{action}".
                if (input.Action == eAccionSR.Duplicar) {
                    key = string.Format("{0}_{1}_{2}", input.GetType(), input.Action.GetDescription(), input.Id.ToString());
                } else {
                    key = string.Format("{0}_{1}", input.GetType(), input.Action.GetDescription());
                }
            }else{
                ILibNotifyOpenWindow iNotification = valWindow.DataContext as ILibNotifyOpenWindow;
                if (iNotification != null){
                     key = string.Format("{0}_{1}_{2}", valWindow.DataContext.GetType(), eAccionSR.Imprimir.GetDescription(), iNotification.Id.ToString());
                }
            }
            return key;
        }

        /// <summary>
        /// True as soon as any window of any kind is registered.
        /// </summary>
        static public bool IsThereAnyOpenInput(){
            if (_OpenedWindows != null && _OpenedWindows.Count > 0){
                return true;
            }
            return false;
        }
    }
}
