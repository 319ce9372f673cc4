/*
 * Wraps delegates as WPF ICommand objects. Execute checks CanExecute again before it runs the
 * action, so a disabled command does nothing even when it is called directly. Handlers of
 * CanExecuteChanged are kept in a private delegate that RaiseCanExecuteChanged calls. When a test
 * was given, the handlers are also hooked to CommandManager.RequerySuggested. The generic form
 * converts the object parameter to T before it calls either delegate.
 */
using System;
using System.Windows.Input;

namespace TelneVan.Aos.UI.Mvvm.Command {

    /// <summary>
    /// A command that runs the given action; it can run only while the optional test returns true.
    /// CanExecuteChanged is raised at once by RaiseCanExecuteChanged and, for commands with a test,
    /// also whenever WPF re-queries its commands.
    /// </summary>
    public class RelayCommand : IRelayCommand {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        /// <summary>
        /// Holds the subscribers so that RaiseCanExecuteChanged can notify them directly, without
        /// waiting for CommandManager.
        /// </summary>
        private EventHandler _canExecuteChanged;

        public RelayCommand(Action execute)
            : this(execute, null) {
        }

        public RelayCommand(Action execute, Func<bool> canExecute) {
            if (execute == null) {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged {
            add {
                _canExecuteChanged += value;
                // Without a test, CanExecute is always true, so re-query notifications could
                // change nothing and the handler is not registered with CommandManager.
                if (_canExecute != null) {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove {
                _canExecuteChanged -= value;
                if (_canExecute != null) {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        public void RaiseCanExecuteChanged() {
            // Copied to a local first, so a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            EventHandler handler = _canExecuteChanged;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        public bool CanExecute(object parameter) {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter) {
            // Guards direct callers too: calling Execute on a command whose test returns false
            // does nothing and reports nothing.
            if (CanExecute(parameter)) {
                _execute();
            }
        }
    }

    /// <summary>
    /// A command whose action and test take the command parameter, converted to T.
    /// </summary>
    public class RelayCommand<T> : IRelayCommand {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;
        private EventHandler _canExecuteChanged;

        public RelayCommand(Action<T> execute)
            : this(execute, null) {
        }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute) {
            if (execute == null) {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged {
            add {
                _canExecuteChanged += value;
                if (_canExecute != null) {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove {
                _canExecuteChanged -= value;
                if (_canExecute != null) {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        public void RaiseCanExecuteChanged() {
            EventHandler handler = _canExecuteChanged;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        public bool CanExecute(object parameter) {
            // The parameter is converted for CanExecute as well, so a parameter that cannot be
            // converted throws here and not only in Execute.
            return _canExecute == null || _canExecute(ToT(parameter));
        }

        public void Execute(object parameter) {
            if (CanExecute(parameter)) {
                _execute(ToT(parameter));
            }
        }

        /// <summary>
        /// Null becomes default(T), for example 0 for int or null for int?. A value already of type
        /// T is cast. For an enum T, or a nullable enum, the parameter's text is parsed as a member
        /// name. Any other value goes through Convert.ChangeType to T's underlying type, so the
        /// string "5" becomes 5 for int?. A failed conversion throws.
        /// </summary>
        private static T ToT(object parameter) {
            if (parameter == null) {
                return default(T);
            }
            if (parameter is T) {
                return (T)parameter;
            }
            Type vType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (vType.IsEnum) {
                return (T)Enum.Parse(vType, parameter.ToString());
            }
            return (T)Convert.ChangeType(parameter, vType);
        }
    }
}
