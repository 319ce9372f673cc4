/*
 * Base for bindable objects: derived setters call RaisePropertyChanged to notify bindings. The
 * IDataErrorInfo members compute errors on demand by reading each public property that carries
 * ValidationAttributes and running those attributes. Nothing is cached, so IsValid, Error and the
 * indexer revalidate on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace TelneVan.Aos.UI.Mvvm {

    /// <summary>
    /// Base of the view models: property-change notification and validation through the
    /// ValidationAttributes (Validation namespace) placed on the public properties.
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged, IDataErrorInfo {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Lets derived classes reach the event's delegate, which only this class may invoke
        /// directly.
        /// </summary>
        protected PropertyChangedEventHandler PropertyChangedHandler {
            get {
                return PropertyChanged;
            }
        }

        protected virtual void RaisePropertyChanged(string propertyName) {
            // Copying the delegate first means that a handler removed after the null check cannot
            // turn the call into a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression) {
            if (propertyExpression == null) {
                return;
            }
            // The name is taken from the lambda body, so () => Name raises PropertyChanged for
            // "Name".
            RaisePropertyChanged((propertyExpression.Body as MemberExpression).Member.Name);
        }

        #region Validation

        public virtual bool IsValid {
            get {
                return !BuildValidationErrors().Any();
            }
        }

        public virtual string Error {
            get {
                // Joins the messages with new lines, so an empty string means there are no errors.
                return string.Join(Environment.NewLine, BuildValidationErrors().ToArray());
            }
        }

        public string this[string columnName] {
            get {
                // Unknown or non-public names give no error, and bindings read that as valid.
                PropertyInfo vProperty = GetType().GetProperty(columnName, BindingFlags.Public | BindingFlags.Instance);
                if (vProperty == null) {
                    return string.Empty;
                }
                return string.Join(Environment.NewLine, ValidateProperty(vProperty).ToArray());
            }
        }

        protected IEnumerable<string> BuildValidationErrors() {
            List<string> vErrors = new List<string>();
            foreach (PropertyInfo vProperty in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
                // Indexers and write-only properties are skipped, because GetValue cannot read
                // them without arguments.
                if (vProperty.CanRead && vProperty.GetIndexParameters().Length == 0) {
                    vErrors.AddRange(ValidateProperty(vProperty));
                }
            }
            return vErrors;
        }

        private IEnumerable<string> ValidateProperty(PropertyInfo valProperty) {
            List<string> vErrors = new List<string>();
            ValidationAttribute[] vAttributes = (ValidationAttribute[])valProperty.GetCustomAttributes(typeof(ValidationAttribute), true);
            if (vAttributes.Length == 0) {
                // Returning before GetValue leaves properties without attributes unread. Error and
                // IsValid are among them, and their getters would call back into
                // BuildValidationErrors.
                return vErrors;
            }
            object vValue = valProperty.GetValue(this, null);
            // MemberName tells the attributes and custom validators which property they are
            // checking.
            ValidationContext vContext = new ValidationContext(this, null, null) { MemberName = valProperty.Name };
            foreach (ValidationAttribute vAttribute in vAttributes) {
                ValidationResult vResult = vAttribute.GetValidationResult(vValue, vContext);
                // Only failing attributes add a message, so one property can contribute several.
                if (vResult != ValidationResult.Success && vResult != null) {
                    vErrors.Add(vResult.ErrorMessage);
                }
            }
            return vErrors;
        }

        #endregion
    }
}
