namespace Seagull.IntegrationUI.Builder.Main.ValueConverters
{
  using System;
  using System.Windows.Data;

  /// <summary>
  /// Class which sets a binding based on equality of the source value and parameter (the instance of the control which has the converter)
  /// </summary>
  /// <example>
  /// A radio button with the IsChecked property set to:
  /// <c>IsChecked={Binding RelativeSource={RelativeSource Self}, Path=SetOptionSource, Mode=TwoWay, Converter={StaticResource EqualityToObjectConverter}}</c>
  /// i.e. the target (dependency property) is set to TRUE when the source object (this radio control) SetOptionSource property is equal to this Radio Options' SetOptionSource property.
  /// 
  /// A HTML-esque example is as follows:
  /// <input type="radio" checked="{if radio.SetOptionSource == this.SetOptionSource}" />
  /// </example>
  internal class EqualityToObjectConverter : IValueConverter
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EqualityToObjectConverter" /> class.
    /// </summary>
    public EqualityToObjectConverter()
    {
      // These defaults make the converter produce booleans. Set both properties to other objects
      // to map equality to other target values.
      this.TrueValue = true;
      this.FalseValue = false;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the true value.
    /// </summary>
    /// <value>The true value.</value>
    public object TrueValue { get; set; }

    /// <summary>
    /// Gets or sets the false value.
    /// </summary>
    /// <value>The false value.</value>
    public object FalseValue { get; set; }

    #endregion

    #region IValueConverter Members

    /// <summary>
    /// Converts source value to the specified target type.
    /// </summary>
    /// <param name="value">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The control instance to compare to.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A converted value. If the method returns null, the valid null value is used.
    /// </returns>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Object.Equals treats two nulls as equal, so a null source with a null parameter yields
      // TrueValue.
      if (!Object.Equals(value, parameter))
      {
        return this.FalseValue;        
      }

      return this.TrueValue;
    }

    /// <summary>
    /// Converts a value from the binding target type to the source type.
    /// </summary>
    /// <param name="value">The value that is produced by the binding target.</param>
    /// <param name="targetType">The type to convert to.</param>
    /// <param name="parameter">The marked up parameter.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A converted value. If the method returns null, the valid null value is used.
    /// </returns>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Only the selected state writes back. If three radio buttons share one source, checking one
      // writes its parameter, and the others turning unchecked return DoNothing rather than
      // clearing it.
      if (!Object.Equals(value, this.TrueValue))
      {
        return Binding.DoNothing;
      }

      // The parameter itself becomes the new source value.
      return parameter;
    }

    #endregion
  }
}
