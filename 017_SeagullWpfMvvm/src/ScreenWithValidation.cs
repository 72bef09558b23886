using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// Screen whose properties are validated by parameterless methods of the view model named
    /// Validate&lt;PropertyName&gt; that return a <see cref="ValidationResult"/>, e.g.
    /// <c>private ValidationResult ValidateUserName()</c>. Views bind through
    /// <see cref="IDataErrorInfo"/>; a property is validated again whenever its change is raised.
    /// </summary>
    /// <typeparam name="TViewModel">The view model type.</typeparam>
    public class ScreenWithValidation<TViewModel> : Screen, IDataErrorInfo
        where TViewModel : ScreenWithValidation<TViewModel>
    {
        private const string ValidationMethodPrefix = "Validate";
        private const string HasErrorsPropertyName = "HasErrors";

        /// <summary>
        /// The validation methods of this view model's type and its base types, by property name;
        /// a method of a derived type hides one of the same name in a base type.
        /// </summary>
        private Dictionary<string, MethodInfo> _validationMethods;

        /// <summary>
        /// The error message of each property whose last validation failed.
        /// </summary>
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();

        /// <summary>
        /// Gets a value indicating whether any property fails its validation. Every property is
        /// validated when this is read.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                foreach (var propertyName in ValidationMethods.Keys.ToList())
                {
                    Validate(propertyName);
                }

                return _errors.Count > 0;
            }
        }

        /// <summary>
        /// Gets the error messages of the properties that failed their last validation, one a line.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Join(Environment.NewLine,
                                   _errors.Values);
            }
        }

        /// <summary>
        /// Validates the property and gets its error message, or null when it is valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return Validate(columnName);
            }
        }

        public override void NotifyOfPropertyChange(string propertyName)
        {
            base.NotifyOfPropertyChange(propertyName);

            if (propertyName != null && ValidationMethods.ContainsKey(propertyName))
            {
                var hadErrors = _errors.Count > 0;
                Validate(propertyName);
                if (hadErrors != _errors.Count > 0)
                {
                    base.NotifyOfPropertyChange(HasErrorsPropertyName);
                }
            }
        }

        private Dictionary<string, MethodInfo> ValidationMethods
        {
            get
            {
                if (_validationMethods == null)
                {
                    _validationMethods = new Dictionary<string, MethodInfo>();
                    for (var type = GetType(); type != typeof(ScreenWithValidation<TViewModel>); type = type.BaseType)
                    {
                        foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (method.Name.Length > ValidationMethodPrefix.Length
                                && method.Name.StartsWith(ValidationMethodPrefix, StringComparison.Ordinal)
                                && method.ReturnType == typeof(ValidationResult)
                                && method.GetParameters().Length == 0
                                && !_validationMethods.ContainsKey(method.Name.Substring(ValidationMethodPrefix.Length)))
                            {
                                _validationMethods.Add(method.Name.Substring(ValidationMethodPrefix.Length), method);
                            }
                        }
                    }
                }

                return _validationMethods;
            }
        }

        private string Validate(string propertyName)
        {
            MethodInfo method;
            if (propertyName == null || !ValidationMethods.TryGetValue(propertyName, out method))
            {
                return null;
            }

            var result = (ValidationResult)method.Invoke(this, null);
            if (result == ValidationResult.Success || result == null)
            {
                _errors.Remove(propertyName);
                return null;
            }

            _errors[propertyName] = result.ErrorMessage;
            return result.ErrorMessage;
        }
    }
}
