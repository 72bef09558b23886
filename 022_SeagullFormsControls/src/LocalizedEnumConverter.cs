using System;
using System.Text;
using System.ComponentModel;
using Seagull.Forms.Controls.Properties;
using System.Globalization;

using Seagull.Data;

namespace Seagull.Forms.Controls {
    /// <summary>
    /// Converts enums to/from localized strings.
    /// </summary>
    /// <remarks>
    /// Values are converted based on the Enum_[EnumTypeName]_[ValueName] string IDs in the project resources file
    /// </remarks>
    public class LocalizedEnumConverter : EnumConverter {

        /// <summary>
        /// Creates a new LocalizedEnumConverter.
        /// </summary>
        /// <param name="type">The type of enum for this converter.</param>
        public LocalizedEnumConverter(Type type) : base(type) {
        }

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A Type that represents the type you want to convert from.</param>
        /// <returns><b>true</b> if this converter can perform the conversion; otherwise, <b>false</b>.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == EnumType) {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        /// <returns><b>true</b> if this converter can perform the conversion; otherwise, <b>false</b>.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            // String output is always offered because ConvertTo falls back to the base converter
            // when no localized text exists.
            if (destinationType == typeof(string)) {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given object to the converter's native type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo object. If a null reference is passed, the current culture is assumed.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        /// <exception cref="NotSupportedException">The conversion cannot be performed.</exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value) {
            if (value.GetType() == typeof(string)) {
                string localizedStringMatch;
                foreach (string enumNameValue in Enum.GetNames(EnumType)) {
                    localizedStringMatch = GetLocalizedString(enumNameValue, culture);

                    // Missing or empty resources never match. The comparison is case-sensitive and
                    // uses the current culture. The first name in Enum.GetNames order whose text
                    // matches wins, so if two values share a display text, that text always parses
                    // to the earlier one.
                    if (!string.IsNullOrEmpty(localizedStringMatch) && localizedStringMatch.CompareTo((string)value) == 0) {
                        return Enum.Parse(EnumType, enumNameValue);
                    }
                }
            }

            // Could not convert by translation, try base class
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given object to another type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo object. If a null reference is passed, the current culture is assumed.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to which the value will be converted.</param>
        /// <returns>An Object that represents the converted value.</returns>
        /// <exception cref="NotSupportedException">The conversion cannot be performed.</exception>
        /// <remarks>The string id used to look up the localized string must
        /// contain the following parts in order, separated by underscores:
        /// prefix "Enum"  enumTypeName  valueAsString
        /// </remarks>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType) {
            if (destinationType == typeof(string)) {
                // Enum.GetName returns null for a value that is not exactly one defined name, such
                // as a flags combination. The id then ends in "_", and with no such resource the
                // base converter formats the value.
                string localizedStringName = GetLocalizedString(Enum.GetName(EnumType, value), culture);
                if (!string.IsNullOrEmpty(localizedStringName)) {
                    return localizedStringName;
                }
            }

            // Could not convert by translation, try base class
            return base.ConvertTo(context, culture, value, destinationType);

        }

        /// <summary>
        /// Retrieves a localized string from the project resource file.
        /// </summary>
        /// <param name="valueName">Name of the enum value used as part of the resource id.</param>
        /// <param name="culture">Culture to retrieve resource string for.</param>
        /// <returns>The localized string, or null if no resource exists for the value.</returns>
        private string GetLocalizedString(string valueName, CultureInfo culture) {
            // The resource id is "Enum_", then the enum's simple type name, "_" and the value
            // name, so value Red of an enum named Color looks up "Enum_Color_Red". The namespace
            // is not part of the id, so enums with the same simple name share resource ids.
            string stringID = "Enum_" + EnumType.Name + "_" + valueName;
            // GetString returns null when the id is absent, and a null culture means the current
            // UI culture.
            return Resources.ResourceManager.GetString(stringID, culture);
        }

    }

}
