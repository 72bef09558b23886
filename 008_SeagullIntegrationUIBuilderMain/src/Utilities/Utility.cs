using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.InsertVariableDialog;
using Seagull.Librarian.LocationSetup;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Helpers shared by the builder's view models and views: member names taken from
    /// expressions, default folders, default names, the local addresses and text measuring.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Visible for a text that is not empty, else collapsed.
        /// </summary>
        public static IValueConverter NotEmptyStringToVisibilityConverter
        {
            get { return new DelegateConverter(value => string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible); }
        }

        /// <summary>
        /// The name shown for a category of the insert variable dialog.
        /// </summary>
        public static IValueConverter VariableCategoryToNameConverter
        {
            get
            {
                return new DelegateConverter(value =>
                {
                    switch (value as InsertVariableCateogory?)
                    {
                        case InsertVariableCateogory.ActionVariable: return Resources.InsertVariableDialog_VariableCategory_Action;
                        case InsertVariableCateogory.IntegrationVariable: return Resources.InsertVariableDialog_VariableCategory_Integration;
                        case InsertVariableCateogory.IntegrationFileVariable: return Resources.InsertVariableDialog_VariableCategory_IntegrationFile;
                        case InsertVariableCateogory.EnvironmentVariable: return Resources.InsertVariableDialog_VariableCategory_Environment;
                        default: return value;
                    }
                });
            }
        }

        /// <summary>
        /// The name of the property in <c>() => obj.Property</c>.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> propertyLambda)
        {
            return PropertyUtility.GetPropertyName(propertyLambda);
        }

        /// <summary>
        /// The name of the method called in <c>x => x.Method(...)</c>.
        /// </summary>
        public static string GetMethodName<T>(Expression<Action<T>> methodLambda)
        {
            MethodCallExpression call = methodLambda.Body as MethodCallExpression;
            if (call == null)
            {
                throw new ArgumentException("The expression does not call a method.", "methodLambda");
            }
            return call.Method.Name;
        }

        /// <summary>
        /// The folder integration files are kept in (the user's location setting for integrations),
        /// with <paramref name="subFolder"/> appended when given.
        /// </summary>
        public static string IntegrationBuilderDefaultFolder(string subFolder = "")
        {
            string folder = new DotNetLocationManager().GetLocation("BarTender", "Integrations");
            return string.IsNullOrEmpty(subFolder) ? folder : System.IO.Path.Combine(folder, subFolder);
        }

        /// <summary>
        /// The folder legacy task list files are opened from (the user's location setting for them).
        /// </summary>
        public static string CommanderTaskListDefaultFolder()
        {
            return new DotNetLocationManager().GetLocation("Commander", "Task Lists");
        }

        /// <summary>
        /// True when the current user belongs to the administrators.
        /// </summary>
        public static bool IsAdministrator()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// <paramref name="firstDefault"/> when <paramref name="exists"/> reports it free, else the first
        /// free name of <paramref name="format"/> with 2, 3, ... (e.g. "Key (2)").
        /// </summary>
        public static string GetNextDefaultName(string firstDefault, string format, Func<string, bool> exists)
        {
            string name = firstDefault;
            for (int index = 2; exists(name); index++)
            {
                name = string.Format(format, index);
            }
            return name;
        }

        /// <summary>
        /// The IPv4 addresses of this computer, as text, in the order the name service gives them.
        /// </summary>
        public static List<string> GetLocalHostIPAddressList()
        {
            return Dns.GetHostEntry(Dns.GetHostName()).AddressList
                .Where(address => address.AddressFamily == AddressFamily.InterNetwork)
                .Select(address => address.ToString())
                .ToList();
        }

        /// <summary>
        /// The size <paramref name="text"/> takes in the given font.
        /// </summary>
        public static Size MeasureTextSize(string text, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double fontSize)
        {
            FormattedText formattedText = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(fontFamily, fontStyle, fontWeight, fontStretch), fontSize, Brushes.Black, 1.0);
            return new Size(formattedText.WidthIncludingTrailingWhitespace, formattedText.Height);
        }

        /// <summary>
        /// One-way converter from a function.
        /// </summary>
        private sealed class DelegateConverter : IValueConverter
        {
            private readonly Func<object, object> _convert;

            public DelegateConverter(Func<object, object> convert)
            {
                _convert = convert;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return _convert(value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
