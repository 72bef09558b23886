/*
 * Treats the string that ToUserString gives for each HttpRequestHeaderType value as
 * comma-separated fields: the header name, then an optional control type, then an optional default
 * value. Each method splits that string again and reads one field. StringToHttpRequestHeaderType
 * works the other way, finding a value by its header name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public static class HttpRequestHeaderTypeExtension
    {
        /// <summary>
        /// Get the value of property "Header Name".
        /// </summary>
        public static string GetHeaderName(this HttpRequestHeaderType value)
        {
            // Fields are not trimmed, so a space after a comma stays part of the next field.
            List<string> values = value.ToUserString().Split(',').ToList();
            return values[0];
        }

        /// <summary>
        /// Get Control Type for Property "DefaultValue".
        /// </summary>
        public static HttpRequestHeaderControlType GetControlType(this HttpRequestHeaderType value)
        {
            List<string> values = value.ToUserString().Split(',').ToList();
            if (values.Count > 1)
            {
                // The comparison ignores case. A missing second field, or one naming no known
                // type, gives TextEdit.
                if (string.Compare(values[1], HttpRequestHeaderControlType.ComboBox.ToString(), true) == 0) return HttpRequestHeaderControlType.ComboBox;
                if (string.Compare(values[1], HttpRequestHeaderControlType.SpinEdit.ToString(), true) == 0) return HttpRequestHeaderControlType.SpinEdit;
                if (string.Compare(values[1], HttpRequestHeaderControlType.DateEdit.ToString(), true) == 0) return HttpRequestHeaderControlType.DateEdit;
            }

            return HttpRequestHeaderControlType.TextEdit;
        }

        /// <summary>
        /// Get the value of property "DefaultValue". 
        /// </summary>
        public static string GetDefaultValue(this HttpRequestHeaderType value)
        {
            List<string> values = value.ToUserString().Split(',').ToList();
            if (values.Count > 2) return values[2];

            // With no third field, the default follows the control type. For example, "X,SpinEdit"
            // gives "0".
            switch(GetControlType(value))
            {
                case HttpRequestHeaderControlType.TextEdit:
                    return String.Empty;
                case HttpRequestHeaderControlType.SpinEdit:
                    return "0";
                case HttpRequestHeaderControlType.DateEdit:
                    return DateTime.UtcNow.ToString("r");//RFC1123 Pattern
                case HttpRequestHeaderControlType.ComboBox:
                    return String.Empty;
                default:
                    return String.Empty;
            }
        }

        public static HttpRequestHeaderType? StringToHttpRequestHeaderType(this string str)
        {
            foreach (HttpRequestHeaderType type in Enum.GetValues(typeof(HttpRequestHeaderType)))
            {
                // The comparison is case-sensitive. The first enum value whose name matches wins,
                // and null means no value matched.
                if (String.Compare(GetHeaderName(type), str) == 0)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
