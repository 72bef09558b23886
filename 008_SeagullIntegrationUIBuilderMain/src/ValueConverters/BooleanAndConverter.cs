using System;
using System.Windows.Data;
using System.Globalization;

namespace Seagull.IntegrationUI.Builder.Main.ValueConverters
{
    /// <summary>
    /// Converter to convert a list of boolean inputs that will output a boolean which is the AND of 
    /// all the inputs. Inputs that aren't boolean are ignored.
    /// </summary>
	public class BooleanAndConverter : IMultiValueConverter 
    {
        /// <summary>
        /// This is a One-Way converter.
        /// </summary>
        /// <param name="values">set of bool inputs</param>
        /// <param name="targetType">output type (i.e. typeof(bool) )</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>the &&-ed output of the boolean inputs</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty array gives true. Inputs that are not bool are skipped, such as
            // DependencyProperty.UnsetValue before a source resolves, so {true, UnsetValue} gives
            // true.
            foreach (var input in values)
            {
                // Returns at the first false without looking at the remaining inputs.
                if ((input is bool) && (bool)input == false)
                    return false;
            }

            return true; // and all the boolean inputs are true
        }

        /// <summary>
        /// This converter doesn't support converting the output back to inputs.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("BooleanAndConverter is a OneWay converter.");
        }
    }
}
