/*
 * Maps a bound value to TrueValue or FalseValue by comparing it with the converter parameter. It
 * maps back to the parameter only when the target holds TrueValue. The defaults are the booleans
 * true and false.
 */
using System;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Windows.Data;

using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Framework.Exceptions;

namespace Seagull.IntegrationUI.Builder.Main.ValueConverters
{
	class EqualityToObjectConverter : IValueConverter
	{
        public EqualityToObjectConverter ()
        {
            TrueValue = true;
            FalseValue = false;
        }

        public object TrueValue
        {
            get;
            set;
        }

        public object FalseValue
        {
            get;
            set;
        }


        #region IValueConverter Members

        public object Convert ( object value, Type targetType, object parameter, CultureInfo culture )
        {
            if ( !object.Equals ( value, parameter ) )
				return FalseValue;
            else
                return TrueValue;
        }

        public object ConvertBack ( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Any other value, such as false from an unchecked box, leaves the source untouched
            // instead of writing anything back.
            if ( !object.Equals ( value, TrueValue ) )
                return Binding.DoNothing;
            else
                return parameter;
        }

        #endregion
    }
}
