namespace Seagull.IntegrationUI.Builder.Main.ValueConverters
{
  using System;
  using System.Windows.Data;

  /// <summary>
  /// A multi-converter which converts multiple boolean values
  /// </summary>
  public class BooleanAndConverter : IMultiValueConverter
  {
    #region Public Methods and Operators

    /// <summary>
    /// Converts source values to the specified target type.
    /// </summary>
    /// <param name="values">The values produced by the binding sources.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// <c>false</c> if any value is a boolean <c>false</c>; otherwise, <c>true</c>.
    /// </returns>
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Entries that are not booleans, such as null or unset values, are ignored rather than
      // treated as false. An empty array therefore yields true.
      foreach (var value in values)
      {
        if (value is bool)
        {
          if ((bool)value == false)
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Converts from the target type to the value type
    /// </summary>
    /// <param name="value">The value produced by the binding target.</param>
    /// <param name="targetTypes">The types to convert to.</param>
    /// <param name="parameter">The converter parameter.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>Never returns.</returns>
    /// <exception cref="NotSupportedException">Always. Not supported.</exception> 
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      // Any binding that uses this converter must be one-way.
      throw new NotSupportedException("BooleanAndConverter is a OneWay converter.");
    }

    #endregion
  }
}
