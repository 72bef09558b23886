using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;

namespace Seagull.Editors.Metadata
{
    //=====================================================================
    public class PropertyTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Picks the author chip template for the "Author" row and the text template for all other
        /// rows; a null item yields null.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            //Get the current item, we assume it's a valid KeyValuePair
            if (item == null)
                return null;

            // Throws if the item is not a KeyValuePair<string, string>.
            KeyValuePair<string, string> propVal = (KeyValuePair<string, string>)item;
            FrameworkElement element = container as FrameworkElement;

            //Based on the Key value of the KeyValuePair we pick from the resource which DataTemplate to use 
            //to draw the cell and return it

            // Case-sensitive match against MetadataProperties.Author.
            if (propVal.Key == MetadataProperties.Author) //this is the key for people picker
            {
                return element.FindResource("PropertyGridAuthorTemplate") as DataTemplate;
            }
            else
            {
                return element.FindResource("PropertyGridTextTemplate") as DataTemplate;
            }
        }
    }

    //=====================================================================
    [ValueConversion(typeof(bool), typeof(GridLength))]
    public class GridAutoWhenTrueConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True takes a star share of the free space; false collapses to zero. Non-bool input
            // throws on this cast.
            if ((bool)value)
                return new GridLength(1, GridUnitType.Star);
            else
                return new GridLength(0);
        }

        //=====================================================================
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Usable only in one-way bindings.
            throw new NotImplementedException();
        }
        #endregion
    }
}
