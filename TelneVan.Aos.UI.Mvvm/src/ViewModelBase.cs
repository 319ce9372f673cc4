/*
 * Base view model adding design-mode detection, a messenger for broadcasting property changes,
 * cleanup that unregisters from it, and a MoveFocus event. Setters use Set, which returns early on
 * equal values, stores the new value, raises PropertyChanged and, when asked, sends a
 * PropertyChangedMessage carrying old and new values. When no messenger is given,
 * Messenger.Default is used, resolved at each access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Mvvm {

    public abstract class ViewModelBase : ObservableObject, ICleanup, IFocusMover {

        #region Fields

        /// <summary>
        /// Static and nullable so detection runs once per process and is shared by every view
        /// model.
        /// </summary>
        private static bool? _isInDesignMode;

        private IMessenger _messengerInstance;

        #endregion

        #region Constructor

        public ViewModelBase() : this(null) {
        }

        public ViewModelBase(IMessenger messenger) {
            this.MessengerInstance = messenger;
        }

        #endregion

        #region Public Properties

        public bool IsInDesignMode {
            get {
                return IsInDesignModeStatic;
            }
        }

        public static bool IsInDesignModeStatic {
            get {
                if (!_isInDesignMode.HasValue) {
                    // In the WPF designer the default metadata value of this property is true, so
                    // reading it reveals design mode.
                    var prop = DesignerProperties.IsInDesignModeProperty;
                    _isInDesignMode
                        = (bool)DependencyPropertyDescriptor
                        .FromProperty(prop, typeof(FrameworkElement))
                            .Metadata.DefaultValue;

                    // As a fallback, a host process whose name starts with devenv also counts as
                    // design mode.
                    if (!_isInDesignMode.Value
                        && Process.GetCurrentProcess().ProcessName.StartsWith("devenv", StringComparison.Ordinal)) {
                        _isInDesignMode = true;
                    }
                }

                return _isInDesignMode.Value;
            }
        }

        #endregion

        #region Protected Properties
        protected IMessenger MessengerInstance {
            get {
                // Resolved on every access, so a null assignment restores the shared default
                // messenger.
                return this._messengerInstance ?? Messenger.Default;
            }
            set {
                this._messengerInstance = value;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Unregisters this instance from the resolved messenger; an override that skips the base
        /// call leaves it registered.
        /// </summary>
        public virtual void Cleanup() {
            // Clean up if needed
            this.MessengerInstance.Unregister(this);
        }
        #endregion

        #region Protected Methods

        protected virtual void Broadcast<T>(T oldValue, T newValue, string propertyName) {
            PropertyChangedMessage<T> message = new PropertyChangedMessage<T>(this, oldValue, newValue,
                                                                                       propertyName);
            this.MessengerInstance.Send(message);
        }

        protected virtual void RaisePropertyChanged<T>(string propertyName, T oldValue, T newValue,
                                                       bool broadcast) {
            // Listeners see PropertyChanged before the broadcast message is sent.
            this.RaisePropertyChanged(propertyName);
            if (broadcast) {
                this.Broadcast(oldValue, newValue, propertyName);
            }
        }

        protected virtual void RaisePropertyChanged<T>(
            Expression<Func<T>> propertyExpression, T oldValue, T newValue, bool broadcast) {
            if (propertyExpression == null) {
                return;
            }
            PropertyChangedEventHandler handler = this.PropertyChangedHandler;
            // Skips extracting the name when no handler is attached and nothing will be broadcast.
            if (handler != null || broadcast) {
                // The expression body must be a plain member access, such as () => Status, which
                // yields "Status".
                string propertyName = (propertyExpression.Body as MemberExpression).Member.Name;

                if (handler != null) {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
                if (broadcast) {
                    this.Broadcast(oldValue, newValue, propertyName);
                }
            }
        }

        protected void Set<T>(
       Expression<Func<T>> propertyExpression, ref T field, T newValue, bool broadcast) {
            // Compares values with the default comparer for T; when they are equal, no event or
            // message is produced.
            if (EqualityComparer<T>.Default.Equals(field, newValue)) {
                return;
            }
            T oldValue = field;
            field = newValue;
            // Passes field, which now holds newValue, as the new value reported to listeners.
            this.RaisePropertyChanged(propertyExpression, oldValue, field, broadcast);
        }

        protected void Set<T>(string propertyName, ref T field, T newValue, bool broadcast) {
            if (EqualityComparer<T>.Default.Equals(field, newValue)) {
                return;
            }
            T oldValue = field;
            field = newValue;
            this.RaisePropertyChanged(propertyName, oldValue, field, broadcast);
        }
        #endregion

        #region Implementation of IFocusMover

        /// <summary>
        /// Delegado usado para notificar a la ventana que se debe manejar el cambio
        /// de foco.
        /// </summary>
        public event EventHandler<MoveFocusEventArgs> MoveFocus;

        protected virtual void RaiseMoveFocus(string valFocusedPropertyName) {
            // The event is raised only when a handler is attached, such as a window that moves
            // focus to the named property's control.
            if (this.MoveFocus != null)
                this.MoveFocus(this, new MoveFocusEventArgs(valFocusedPropertyName));
        }

        #endregion
    }
}
