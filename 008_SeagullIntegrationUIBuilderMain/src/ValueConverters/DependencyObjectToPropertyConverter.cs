/*
 * Acts as a value converter in one direction only. Convert never sends anything to the target, and
 * ConvertBack reads a chosen dependency property from the element it receives.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;

namespace Seagull.IntegrationUI.Builder.Main.ValueConverters
{
  class DependencyObjectToPropertyConverter : IValueConverter
  {
    /// <summary>
    /// The property that ConvertBack reads. It defaults to Tag and can be set to any other
    /// property.
    /// </summary>
    public DependencyProperty ValueDependencyProperty { get; set; }

    public DependencyObjectToPropertyConverter()
    {
      ValueDependencyProperty = FrameworkElement.TagProperty;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return Binding.DoNothing;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Null or non-DependencyObject values and any exception from GetValue all end in DoNothing,
      // which leaves the source unchanged.
      try
      {
        // Handles the simple case of binding to a control with same name as it surrounding user control
        if (value is DependencyObject)
          return (value as DependencyObject).GetValue(ValueDependencyProperty);
      }
      catch
      {
      }

      return Binding.DoNothing;
    }
  }
}
