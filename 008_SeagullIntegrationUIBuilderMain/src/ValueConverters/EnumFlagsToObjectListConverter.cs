/*
 * Converts an enum value into a list of its set flags for a view to bind to, and folds an edited
 * list back into one enum value. Convert builds a List of the enum's own type through reflection.
 * ConvertBack combines the list's items and remembers the result, so a later empty list falls back
 * to the last combined value instead of zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ValueConverters
{
    public class EnumFlagsToObjectListConverter : IValueConverter
    {
        /// <summary>
        /// when convert back value is a blank list, the value will be set as default flag
        /// but the view cannot know this and so the view will display no flag is checked. 
        /// this variable gives a backup.
        /// </summary>
        private object _backupConverted = null;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }

            Type type = value.GetType();

            if (!type.IsEnum)
            {
                return 0;
            }

            Enum source = (Enum)Enum.ToObject(type, value);

            bool hasFlag = type.GetCustomAttributes(true)
                .Any(att => att is FlagsAttribute);

            if (!hasFlag)
            {
                return source;
            }

            var flagList = new List<Enum>();

            // Keeps every defined member whose bits are all set in the source, composite members
            // included. A member equal to zero always passes HasFlag, so it is listed for any
            // input. For example, with None = 0, A = 1, B = 2, C = 4 and a value of 5, the list is
            // None, A, C.
            foreach (Enum item in Enum.GetValues(type))
            {
                if (source.HasFlag(item))
                {
                    flagList.Add(item);
                }
            }

            // The list is made as a List of the actual enum type, not List<Enum>, so the target
            // gets a typed collection; because of that, Add has to be invoked through reflection.
            Type genericList = typeof(List<>).MakeGenericType(type);
            object target = Activator.CreateInstance(genericList);

            var method = target.GetType()
                .GetMethod("Add");

            foreach (Enum item in flagList)
            {
                method.Invoke(target, new[] { Enum.ToObject(type, item) });
            }

            return target;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }

            Type type = value.GetType();
            if (!type.Name.Contains("List"))
            {
                return value;
            }

            // Only the type name was checked above, so the value must really be a List<object>
            // here.
            List<object> source = (List<object>)value;
            if (source.Count == 0)
            {
                return _backupConverted == null ? 0 : _backupConverted;
            }

            type = source[0].GetType();
            if (!type.IsEnum)
            {
                return 0;
            }

            Enum firstEnum = (Enum)source[0];

            // The first item is folded in again along with the rest, and the result is converted
            // back to the element's enum type and stored as the fallback.
            foreach (Enum item in source)
            {
                firstEnum = EnumFlagHelper.Include(firstEnum, item);
            }

            _backupConverted = Enum.ToObject(type, firstEnum);
            return _backupConverted;
        }

        #endregion
    }
}
