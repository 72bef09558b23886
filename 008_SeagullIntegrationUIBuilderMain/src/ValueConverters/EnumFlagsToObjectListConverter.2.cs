/*
 * Converts between an enum value and the list of its set flags for WPF bindings. Convert turns a
 * [Flags] enum into a List of that enum type holding every defined member whose bits are all
 * present, and passes other enums through unchanged. ConvertBack folds such a list back into one
 * enum value. The converter instance remembers the last value ConvertBack built and returns it
 * when the list comes back empty.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ValueConverters
{
    public class EnumFlagsToObjectListConverter : IValueConverter
    {
        /// <summary>
        /// Last result of ConvertBack, shared by all bindings that use this converter instance; it
        /// is returned for an empty list.
        /// </summary>
        private object _backupConverted;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Null and non-enum inputs give the int 0 rather than an enum value.
                return 0;
            }
            
            Type valueEnumType = value.GetType();

            if(!valueEnumType.IsEnum)
            {
                return 0;
            }

            Enum enumValue = (Enum)Enum.ToObject(valueEnumType, value);

            // Only enums marked [Flags] are split into a list; any other enum is returned as its
            // enum value.
            bool hasCustomAtt = (from object att in valueEnumType.GetCustomAttributes(true)
                                 where att is FlagsAttribute
                                 select att).Any<object>();

            if(hasCustomAtt == false)
            {
                return enumValue;
            }
            
            List<Enum> items = new List<Enum>();

            foreach (Enum item in Enum.GetValues(valueEnumType))
            {
                // HasFlag checks that all bits of item are set, so for A=1, B=2, C=4 and a value
                // of 3 the list is [A, B]; a member whose value is 0 is always included.
                if( enumValue.HasFlag(item))
                {
                    items.Add(item);
                }
            }

            // The list is built through reflection as List<TEnum> so its element type is the
            // concrete enum rather than Enum.
            Type genericListTypeFixedWithEnumType = typeof(List<>).MakeGenericType(valueEnumType);

            object result = Activator.CreateInstance(genericListTypeFixedWithEnumType);
            MethodInfo methodADD = result.GetType().GetMethod("Add");

            foreach (Enum item in items)
            {
                methodADD.Invoke(result, new object[] { Enum.ToObject(valueEnumType, item) });
            }
            return result;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }

            Type valueEnumType = value.GetType();

            // Any type whose name contains "List" is treated as the list form; other values are
            // returned as given.
            if (valueEnumType.Name.Contains("List"))
            {
               var enumList = (List<object>)value;

               if (enumList.Count == 0)
               {
                   if (_backupConverted != null)
                   {
                       return _backupConverted;
                   }
                   return 0;
               }

               valueEnumType = enumList[0].GetType();

               if (!valueEnumType.IsEnum)
               {
                   return 0;
               }

                Enum temp = (Enum)enumList[0];
                
                foreach (Enum item in enumList)
                {
                    // Each item is merged into the running value through EnumFlagHelper.Include,
                    // starting from the first item.
                    temp = EnumFlagHelper.Include<Enum>(temp, item);
                }

               _backupConverted = Enum.ToObject(valueEnumType, temp);
               return _backupConverted;
            }

            return value;
        }
    }
}
