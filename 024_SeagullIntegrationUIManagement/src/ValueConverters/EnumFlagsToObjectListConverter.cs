/*
 * Converts a [Flags] enum value into a typed list of the enum's defined values that are set in it.
 * ConvertBack folds a list back into one value with the Include extension. Null or non-enum input
 * gives 0, and an enum without Flags is returned unchanged. The last value built by ConvertBack is
 * kept on the instance. That value is shared by every binding that uses this converter object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;

using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Globalization;

using Seagull.Framework.Subscription;
using Seagull.IntegrationUI.Management.Extensions;
using Seagull.Services.Integration.Management;
using Seagull.Wpf.Mvvm.Services;
using Seagull.IntegrationUI.Management.Properties;
using Seagull.IntegrationUI.Management.Utilities;

namespace Seagull.IntegrationUI.Management.ValueConverters
{
    public class EnumFlagsToObjectListConverter : IValueConverter
    {
        #region Fields

        private object _backupConverted;
            
        #endregion            

        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }

            Type valueType = value.GetType();
            if (!valueType.IsEnum)
                return 0;

            Enum enumValue = (Enum)Enum.ToObject(valueType, value);
            // Example: with Flags {None=0, A=1, B=2, C=4}, the value A|C gives [None, A, C].
            // HasFlag is true for a zero member, and a combined member such as AB=3 is included
            // only when all its bits are set.
            bool isFlagsEnum = valueType.GetCustomAttributes(true).Any(att => att is FlagsAttribute);
            if (!isFlagsEnum)
            {
                return enumValue;
            }

            List<Enum> enumFlags = new List<Enum>();

            foreach (Enum item in Enum.GetValues(valueType))
            {
                if (enumValue.HasFlag(item))
                {
                    enumFlags.Add(item);
                }
            }

            // The enum type is known only at run time, so List<T> is built and filled through
            // reflection. Binding targets then receive a list of the real enum type.
            Type listType = typeof(List<>).MakeGenericType(valueType);
            var newList = Activator.CreateInstance(listType);

            MethodInfo addMethod = newList.GetType().GetMethod("Add");
            
            foreach (Enum itemValue in enumFlags)
            {
                addMethod.Invoke(newList, new object[] { Enum.ToObject(valueType, itemValue) });
            }
            return newList;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }
            Type valueType = value.GetType();
            // Any value whose type name lacks "List" is handed back as is.
            if (!valueType.Name.Contains("List"))
            {
                return value;
            }
            List<object> itemValues = (List<object>) value;
            if(itemValues.Count == 0)
            {
                // An empty selection returns the last combined value instead of zero, or 0 if
                // nothing has been combined yet.
                if (_backupConverted != null)
                {
                    return _backupConverted;
                }
                return 0;
            }
            valueType = itemValues[0].GetType();
            if (!valueType.IsEnum)
                return 0;

            // The first item is the starting value and is included again in the loop. The type of
            // the first item decides the result's enum type.
            Enum internalEnumValue = (Enum) itemValues[0];
            foreach (Enum enumValue in itemValues)
            {   
                internalEnumValue = internalEnumValue.Include(enumValue);
            }
            
            _backupConverted = Enum.ToObject(valueType, internalEnumValue);
            return _backupConverted;
        }
        #endregion       
    }
}
