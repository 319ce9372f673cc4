/*
 * Supplies the shared plumbing for screen view models. It captures a UI dispatcher at construction
 * and raises PropertyChanged only after checking by reflection that the named property exists.
 * Validity comes from the abstract Validate. DisplayName feeds both change notices and ToString.
 * Dispose only forwards to the overridable Cleanup, and design-mode detection is cached in one
 * static field shared by every subclass.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Cib {
   public abstract class LibViewModelBase : INotifyPropertyChanged, IDisposable {

      #region Data member
      private string _DisplayName = string.Empty;


      /// <summary>
      /// Null until IsInDesignModeStatic is first read; being static, the answer is computed once
      /// and reused by all view models.
      /// </summary>
      private static bool? _isInDesignMode;
      private readonly Dispatcher _dispatcher;
      #endregion Data member

      public abstract bool Validate();

      #region Constructor
      protected LibViewModelBase() {
         // Inside a WPF application the view model binds to the application's UI dispatcher,
         // whatever thread constructs it; without one, Dispatcher.CurrentDispatcher returns or
         // creates the dispatcher of the constructing thread.
         if (Application.Current != null) {
            _dispatcher = Application.Current.Dispatcher;
         } else {
            _dispatcher = Dispatcher.CurrentDispatcher;
         }
      }

      #endregion //Constructor

      #region Events
      public event PropertyChangedEventHandler PropertyChanged;
      #endregion //Events

      #region public static property
      /// <summary>
      /// Returns whether the current application is in design mode.
      /// </summary>
      public static bool IsInDesignModeStatic {
         get {
            if (!_isInDesignMode.HasValue) {
               var prop = DesignerProperties.IsInDesignModeProperty;
               var ps = DependencyPropertyDescriptor.FromProperty(prop, typeof(FrameworkElement));
               // Uses the default metadata value of the design-mode property as registered for
               // FrameworkElement, so no live element is needed.
               _isInDesignMode = (bool)ps.Metadata.DefaultValue;
            }
            return _isInDesignMode.Value;
         }
      }
      #endregion //IsInDesignModeStatic

      #region Public Property
      /// <summary>
      /// The dispatcher associated with this view model.
      /// </summary>
      public Dispatcher Dispatcher {
         get {
            return _dispatcher;
         }
      }

      public string DisplayName {
         get {
            return _DisplayName;
         }
         protected set {
            _DisplayName = value;
            RaisePropertyChanged("DisplayName");
         }
      }

      public bool IsValid {
         get {
            // Calls Validate on every read, so the result is never cached and follows the current
            // state.
            return Validate();
         }
      }
      #endregion //public Property
      #region Protected
      protected virtual void RaisePropertyChanged<T>(string propertyName, T oldValue, T newValue) {
         // Old and new values are dropped here and only the name is forwarded; overrides can make
         // use of them.
         this.RaisePropertyChanged(propertyName);
      }

      protected virtual void RaisePropertyChanged(string propertyName) {
         // Runs before any handler, so a misspelled name throws ArgumentException and no notice is
         // sent.
         this.VerifyPropertyName(propertyName);

         // Copying the delegate to a local keeps a handler removed after the null check from
         // causing a null invocation.
         PropertyChangedEventHandler handler = this.PropertyChanged;
         if (handler != null) {
            var e = new PropertyChangedEventArgs(propertyName);
            handler(this, e);
         }
      }

      #endregion //Protected

      #region public methode


      /// <summary>
      /// This method will be called when this DataModel is being removed from the system, and should be used to cleanup anything that might hold a reference to this ViewModel.
      /// </summary>
      public virtual void Cleanup() {
         // Clean up if needed...
      }
      /// <summary>
      /// Warns the developer if this object does not have a public property with the specified name.
      /// </summary>
      public void VerifyPropertyName(string propertyName) {
         // Verify that the property name matches a real,  
         // public, instance property on this object.
         Type type = this.GetType();
         var propertyInfos = type.GetProperties().Where(p => p.Name == propertyName);
         // Matches by exact, case-sensitive name against public properties, inherited ones
         // included; for example "DisplayName" passes for every subclass.
         if (propertyInfos != null && propertyInfos.Count() == 0) {
            throw new ArgumentException("Propiedad no encontrada.", propertyName);
         }
      }

      /// <summary>
      /// Invoked when this object is being removed from the application and will be subject to garbage collection.
      /// </summary>
      public void Dispose() {
         this.Cleanup();
      }

      /// <summary>
      /// Sobreescrita del método toString.
      /// </summary>
      /// <returns>DisplayName de la edición actual.</returns>
      public override string ToString() {
         // When the IsNullOrEmpty check is false, DisplayName is returned; otherwise
         // object.ToString gives the runtime type's full name.
         if (!DisplayName.IsNullOrEmpty()) {
            return this.DisplayName;
         }
         return base.ToString();
      }
      #endregion //public methode
   }
}
