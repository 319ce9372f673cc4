using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace TelneVan.Aos.UI.Mvvm.Validation {

    /// <summary>
    /// The value must be given: not null and, for text, not blank.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class LibRequiredAttribute : RequiredAttribute {
    }

    /// <summary>
    /// Text must match the pattern; an empty value is left to LibRequired.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class LibRegularExpressionAttribute : RegularExpressionAttribute {
        public LibRegularExpressionAttribute(string pattern)
            : base(pattern) {
        }
    }

    /// <summary>
    /// Calls the view model's own method (any visibility, no parameters) that returns a ValidationResult.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class LibCustomValidationAttribute : ValidationAttribute {
        public string MethodName { get; private set; }

        public LibCustomValidationAttribute(string methodName) {
            MethodName = methodName;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext) {
            object vInstance = validationContext.ObjectInstance;
            MethodInfo vMethod = vInstance.GetType().GetMethod(MethodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (vMethod == null) {
                throw new MissingMethodException(vInstance.GetType().FullName, MethodName);
            }
            return (ValidationResult)vMethod.Invoke(vInstance, null);
        }
    }

    /// <summary>
    /// A detail (IDetailErrorInfo) must hold at least one item.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class LibDetailRequiredAttribute : ValidationAttribute {
        public override bool IsValid(object value) {
            IDetailErrorInfo vDetail = value as IDetailErrorInfo;
            return vDetail != null && vDetail.HasItems;
        }
    }
}
