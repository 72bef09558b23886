/*
 * Passes values one way only, from target back to source: Convert always answers
 * Binding.DoNothing, so the target is never updated from the source. ConvertBack reads
 * ValueDependencyProperty, which is Tag unless reassigned, from the incoming DependencyObject.
 */
using System;
using System.Globalization;
using System.Security;
using System.Windows;
using System.Windows.Data;
using Seagull.Framework;
using System.Windows.Controls;


namespace Seagull.IntegrationUI.Builder.Main.ValueConverters
{ 
    class DependencyObjectToPropertyConverter : IValueConverter
    {
        public DependencyProperty ValueDependencyProperty { get; set; }

        public DependencyObjectToPropertyConverter()
        {
            this.ValueDependencyProperty = FrameworkElement.TagProperty; //the default dependency property
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {

                DependencyObject dObject = value as DependencyObject;
                if (dObject != null)
                {
                    // Any exception from this read is swallowed, and other input also falls
                    // through to DoNothing, leaving the source unchanged.
                    return dObject.GetValue(ValueDependencyProperty);
                }            
            }
            catch { }

            return Binding.DoNothing;
        }
    }
}
