/*
 * Provides a window base class whose frame comes from its control template: title bar dragging,
 * double-click maximize, edge and corner resizing, and minimize, maximize and close commands. The
 * static constructor registers four boolean dependency properties, all defaulting to true, and,
 * unless an app setting turns it off, keys the default style to this type. When the template is
 * applied, three command bindings are routed to ExecutedSystemButton, and UpdateFrameSettings
 * looks up named template parts to wire handlers and set button visibility, queuing most lookups
 * on the Dispatcher. Closing the window disposes it, which clears those command bindings.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Cnf;
using System;
using System.ComponentModel;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace TelneVan.Aos.UI.Wpf {
    public class LibFrmRMA : Window ,IDisposable {
        #region Campos estáticos de solo lectura

        /// <summary>
        /// Backing dependency properties for the four frame options; each is registered in the
        /// static constructor with a default of true, and their values are read when the template
        /// is applied, in UpdateFrameSettings.
        /// </summary>
        public static DependencyProperty IsVisibleSystemButtonsContainerProperty;
        public static DependencyProperty IsVisibleMinimizeButtonProperty;
        public static DependencyProperty IsVisibleMaximizeButtonProperty;
        public static readonly DependencyProperty IsResizableProperty;

        #endregion Campos estáticos de solo lectura

        #region Propiedades

        /// <summary>
        /// When false, the whole minimize/maximize/close container is set to Visibility.Hidden, so
        /// it still occupies its layout space; it also turns off maximizing by double-clicking the
        /// title bar.
        /// </summary>
        [Category("Propiedades Gálac")]
        public bool IsVisibleSystemButtonsContainer {
            get { return (bool)GetValue(IsVisibleSystemButtonsContainerProperty); }
            set { SetValue(IsVisibleSystemButtonsContainerProperty, value); }
        }

        /// <summary>
        /// When false, only the minimize button is Collapsed, so the other buttons take up its
        /// space.
        /// </summary>
        [Category("Propiedades Gálac")]
        public bool IsVisibleMinimizeButton {
            get { return (bool)GetValue(IsVisibleMinimizeButtonProperty); }
            set { SetValue(IsVisibleMinimizeButtonProperty, value); }
        }

        /// <summary>
        /// Also gates the title bar double-click: with false, a double-click still drags the window
        /// but no longer toggles its state.
        /// </summary>
        [Category("Propiedades Gálac")]
        public bool IsVisibleMaximizeButton {
            get { return (bool)GetValue(IsVisibleMaximizeButtonProperty); }
            set { SetValue(IsVisibleMaximizeButtonProperty, value); }
        }

        /// <summary>
        /// When false, UpdateResizeBehavior returns before wiring any template thumb, so dragging
        /// the border does not resize the window.
        /// </summary>
        [Category("Propiedades Gálac")]
        public bool IsResizable {
            get { return (bool)GetValue(IsResizableProperty); }
            set { SetValue(IsResizableProperty, value); }
        }

        #endregion //Propiedades

        #region Constructores

        /// <summary>
        /// Runs once per type before its first use, so the setting read by DisableUiBaseStyle is
        /// sampled a single time; when that setting turns the base style off, the default style key
        /// stays the one inherited from Window and no style keyed to this type is looked up.
        /// </summary>
        static LibFrmRMA() {
            IsVisibleSystemButtonsContainerProperty = DependencyProperty.Register("IsVisibleSystemButtonsContainer", typeof(bool), typeof(LibFrmRMA), new PropertyMetadata(true));
            IsVisibleMinimizeButtonProperty = DependencyProperty.Register("IsVisibleMinimizeButton", typeof(bool), typeof(LibFrmRMA), new PropertyMetadata(true));
            IsVisibleMaximizeButtonProperty = DependencyProperty.Register("IsVisibleMaximizeButton", typeof(bool), typeof(LibFrmRMA), new PropertyMetadata(true));
            IsResizableProperty = DependencyProperty.Register(nameof(IsResizable), typeof(bool), typeof(LibFrmRMA), new UIPropertyMetadata(true));

            if (!DisableUiBaseStyle()) {
                DefaultStyleKeyProperty.OverrideMetadata(typeof(LibFrmRMA), new FrameworkPropertyMetadata(typeof(LibFrmRMA)));
            }
        }

        /// <summary>
        /// MinHeight and MinWidth set here are the floors that the four resize methods check before
        /// applying a drag step.
        /// </summary>
        public LibFrmRMA() : base() {
            this.MinHeight = 40d;
            this.MinWidth = 150d;
            InitializeInternalEvents();
        }

        private void InitializeInternalEvents() {
            Loaded += new RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// Forwards the Loaded event to the parameterless virtual OnLoaded, which derived classes
        /// override instead of subscribing to the event.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            OnLoaded();
        }

        /// <summary>
        /// Runs from OnApplyTemplate, so the four property values are read at that point only;
        /// their registrations carry no change callback, so setting them later does not update the
        /// frame. The close button is made visible in every case.
        /// </summary>
        private void UpdateFrameSettings() {
            UpdateTitleBarBehavior();
            UpdateResizeBehavior();
            SetSystemButtonsContainerVisibility(IsVisibleSystemButtonsContainer);
            SetSystemButtonVisibility("MinimizeButton", IsVisibleMinimizeButton);
            SetSystemButtonVisibility("MaximizeButton", IsVisibleMaximizeButton);
            SetSystemButtonVisibility("CloseButton", true);
        }

        /// <summary>
        /// Does nothing if the template has no PART_TitleBar. DragMove runs first on every left
        /// press; on a double-click (ClickCount 2 or more) the maximize command also executes, but
        /// only when both the maximize button and its container are flagged visible.
        /// ExecutedSystemButton then toggles between Maximized and Normal.
        /// </summary>
        private void UpdateTitleBarBehavior() {
            FrameworkElement titleBar = this.Template.FindName("PART_TitleBar", this) as FrameworkElement;
            if (titleBar != null) {
                titleBar.MouseLeftButtonDown += (sender, args) => {
                    this.DragMove();
                    if (args.ClickCount >= 2 && this.IsVisibleMaximizeButton && this.IsVisibleSystemButtonsContainer) {
                        LibRoutedCommand.MaximizeWindow.Execute(null);
                    }
                };
            }
        }

        private void UpdateResizeBehavior() {
            if (!IsResizable) {
                return;
            }

            // Deferred at ContextIdle, below the layout and render priorities, so the thumbs are
            // looked up after the applied template has been laid out; any thumb the template does
            // not define is skipped.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new System.Threading.ThreadStart(() => {
                Thumb ResizeLeft = Template.FindName("PART_ResizeLeft", this) as Thumb;
                Thumb ResizeTopLeft = Template.FindName("PART_ResizeTopLeft", this) as Thumb;
                Thumb ResizeTop = Template.FindName("PART_ResizeTop", this) as Thumb;
                Thumb ResizeTopRight = Template.FindName("PART_ResizeTopRight", this) as Thumb;
                Thumb ResizeRight = Template.FindName("PART_ResizeRight", this) as Thumb;
                Thumb ResizeBottomRight = Template.FindName("PART_ResizeBottomRight", this) as Thumb;
                Thumb ResizeBottom = Template.FindName("PART_ResizeBottom", this) as Thumb;
                Thumb ResizeBottomLeft = Template.FindName("PART_ResizeBottomLeft", this) as Thumb;

                if (ResizeTop != null) {
                    ResizeTop.DragDelta += (sender, args) => {
                        this.ResizeTop(args.VerticalChange);
                    };
                }

                if (ResizeLeft != null) {
                    ResizeLeft.DragDelta += (sender, args) => {
                        this.ResizeLeft(args.HorizontalChange);
                    };
                }

                if (ResizeRight != null) {
                    ResizeRight.DragDelta += (sender, args) => {
                        this.ResizeRight(args.HorizontalChange);
                    };
                }

                if (ResizeBottom != null) {
                    ResizeBottom.DragDelta += (sender, args) => {
                        this.ResizeBottom(args.VerticalChange);
                    };
                }

                // Corner thumbs apply the vertical and horizontal parts separately, each with its
                // own minimum check, so a step that is too small for the height can still change
                // the width.
                if (ResizeTopLeft != null) {
                    ResizeTopLeft.DragDelta += (sender, args) => {
                        this.ResizeTop(args.VerticalChange);
                        this.ResizeLeft(args.HorizontalChange);
                    };
                }

                if (ResizeTopRight != null) {
                    ResizeTopRight.DragDelta += (sender, args) => {
                        this.ResizeTop(args.VerticalChange);
                        this.ResizeRight(args.HorizontalChange);
                    };
                }

                if (ResizeBottomLeft != null) {
                    ResizeBottomLeft.DragDelta += (sender, args) => {
                        this.ResizeBottom(args.VerticalChange);
                        this.ResizeLeft(args.HorizontalChange);
                    };
                }

                if (ResizeBottomRight != null) {
                    ResizeBottomRight.DragDelta += (sender, args) => {
                        this.ResizeBottom(args.VerticalChange);
                        this.ResizeRight(args.HorizontalChange);
                    };
                }
            }));
        }

        /// <summary>
        /// Walks three template levels: PART_TitleBar in this window's template, then the element
        /// named SystemButtonsContainer in the title bar's name scope, then the named button inside
        /// that container's own template. If any level yields nothing, the button is left
        /// unchanged. Template is checked for null only before queuing the work.
        /// </summary>
        private void SetSystemButtonVisibility(string systemButtonName, bool isVisible) {
            if (this.Template != null) {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() => {
                    FrameworkElement titleBar = this.Template.FindName("PART_TitleBar", this) as FrameworkElement;
                    if (titleBar != null) {
                        Control systemButtonsContainer = titleBar.FindName("SystemButtonsContainer") as Control;
                        if (systemButtonsContainer != null) {
                            Button systemButton = systemButtonsContainer.Template.FindName(systemButtonName, systemButtonsContainer) as Button;
                            if (systemButton != null) {
                                if (isVisible) {
                                    systemButton.Visibility = Visibility.Visible;
                                } else {
                                    systemButton.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Follows the same lookup path as SetSystemButtonVisibility but stops at the container; it
        /// uses Hidden rather than the Collapsed used for single buttons.
        /// </summary>
        private void SetSystemButtonsContainerVisibility(bool isVisible) {
            if (this.Template != null) {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() => {
                    FrameworkElement titleBar = this.Template.FindName("PART_TitleBar", this) as FrameworkElement;
                    if (titleBar != null) {
                        Control systemButtonsContainer = titleBar.FindName("SystemButtonsContainer") as Control;
                        if (systemButtonsContainer != null) {
                            if (isVisible) {
                                systemButtonsContainer.Visibility = Visibility.Visible;
                            } else {
                                systemButtonsContainer.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// A negative verticalChange means the top edge moved up: with Height 300, Top 100 and
        /// change -10, Height becomes 310 and Top 90, so the bottom edge stays fixed. A step that
        /// would go below MinHeight is dropped whole, not clamped: with Height 45, MinHeight 40 and
        /// change 10, nothing changes.
        /// </summary>
        private void ResizeTop(double verticalChange) {
            if ((this.Height - verticalChange) >= this.MinHeight) {
                this.Height -= verticalChange;
                this.Top += verticalChange;
            }
        }

        /// <summary>
        /// Only Height changes because the top edge stays in place; the same MinHeight test drops
        /// any step that would shrink the window past it.
        /// </summary>
        private void ResizeBottom(double verticalChange) {
            if ((this.Height + verticalChange) >= this.MinHeight) {
                this.Height += verticalChange;
            }
        }

        /// <summary>
        /// Horizontal counterpart of ResizeTop: Left moves by the same amount that Width shrinks,
        /// keeping the right edge fixed.
        /// </summary>
        private void ResizeLeft(double horizontalChange) {
            if ((this.Width - horizontalChange) >= this.MinWidth) {
                this.Width -= horizontalChange;
                this.Left += horizontalChange;
            }
        }

        private void ResizeRight(double horizontalChange) {
            if ((this.Width + horizontalChange) >= MinWidth) {
                this.Width += horizontalChange;
            }
        }

        /// <summary>
        /// Shared by the three command bindings, which it tells apart by command instance. Maximize
        /// toggles between Maximized and Normal, close goes through ExitWindow, and each handled
        /// command is marked Handled so routing stops here.
        /// </summary>
        private void ExecutedSystemButton(object sender, ExecutedRoutedEventArgs args) {
            if (args.Command == LibRoutedCommand.MinimizeWindow) {
                this.WindowState = WindowState.Minimized;
                args.Handled = true;
            } else if (args.Command == LibRoutedCommand.MaximizeWindow) {
                if (this.WindowState == WindowState.Maximized) {
                    this.WindowState = WindowState.Normal;
                } else {
                    this.WindowState = WindowState.Maximized;
                }
                args.Handled = true;
            } else if (args.Command == ApplicationCommands.Close) {
                ExitWindow();
                args.Handled = true;
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// An absent or empty DISABLEUIBASESTYLE setting is replaced by "N" before
        /// LibConvert.SNToBool converts it, so the conversion always receives a value.
        /// </summary>
        protected static bool DisableUiBaseStyle() {
            //Value in app.config
            string value = LibAppSettings.ReadAppSettingsKey("DISABLEUIBASESTYLE");
            if (string.IsNullOrEmpty(value)) {
                value = "N";
            }
            bool retValue = LibConvert.SNToBool(value);

            return retValue;
        }

        /// <summary>
        /// Empty hook, called each time the Loaded event fires.
        /// </summary>
        protected virtual void OnLoaded() {
        }

        /// <summary>
        /// Dispose runs after base.OnClosed, so the command bindings are cleared only once the
        /// window has closed.
        /// </summary>
        protected override void OnClosed(EventArgs e) {
            base.OnClosed(e);
            Dispose();
        }

        /// <summary>
        /// Errors from Close are shown to the user rather than propagated: a CyretraException is
        /// displayed with this window as owner and its title, an AccessViolationException is
        /// rethrown, and any other exception goes to the single-argument display.
        /// </summary>
        protected virtual void ExitWindow() {
            try {
                Close();
            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex, this, Title);
            } catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }

        /// <summary>
        /// UpdateFrameSettings runs after base.OnApplyTemplate so that Template.FindName can
        /// resolve the parts of the newly applied template.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            CommandBindings.Add(new CommandBinding(LibRoutedCommand.MaximizeWindow, ExecutedSystemButton));
            CommandBindings.Add(new CommandBinding(LibRoutedCommand.MinimizeWindow, ExecutedSystemButton));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, ExecutedSystemButton));

            UpdateFrameSettings();
        }

        #endregion //Métodos

        #region IDisposable Members

        /// <summary>
        /// Clears only the command bindings; OnClosed calls it, and callers can also call it
        /// directly.
        /// </summary>
        public void Dispose() {
            this.CommandBindings.Clear();
        }

        #endregion
    }
}
