/*
 * Supplies a WPF binding color for each SystemDbSizeItems category, so every category in a size
 * display gets its own fixed color. Convert checks the value's type and hands matching values to
 * ConvertSystemDbSizeItems; any other input, or a category with no color, yields
 * DependencyProperty.UnsetValue.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Seagull.Administration.Module.SystemDb.ViewModels;
using Seagull.Wpf.ValueConverters;

namespace Seagull.Administration.Module.SystemDb.ValueConverters
{
    [Localizable(false)]
    public class SystemDbCategoryEnumsToColorConverter : ValueConverterBase
    {
        /// <summary>
        /// Each color is parsed once from an ARGB hex string when the type initializes, and then
        /// shared by every conversion.
        /// </summary>
        private static readonly Color _applicationMessagesColor = (Color)ColorConverter.ConvertFromString("#FF1F497D"); // Dark blue 
        private static readonly Color _templateDataColor = (Color)ColorConverter.ConvertFromString("#FF4F81BD"); // Blue 
        private static readonly Color _barTenderDocumentsColor = (Color)ColorConverter.ConvertFromString("#FFC0504D"); // Red 
        private static readonly Color _printedItemImagesColor = (Color)ColorConverter.ConvertFromString("#FF9BBB59"); // Green 
        private static readonly Color _librarianDataColor = (Color)ColorConverter.ConvertFromString("#FF8064A2"); // Purple 
        private static readonly Color _printerMaestroDataColor = (Color)ColorConverter.ConvertFromString("#FF4BACC6"); // Teal
        private static readonly Color _globalDataColor = (Color)ColorConverter.ConvertFromString("#FFF79646"); // Orange 
        private static readonly Color _integrationsColor = (Color)ColorConverter.ConvertFromString("#FFFF0022"); // Red 

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An exact runtime type match is needed, so a boxed value of any other enum or type
            // skips the lookup and falls through to UnsetValue.
            if (value.GetType() == typeof(SystemDbSizeItems))
            {
                Color color;
                if (ConvertSystemDbSizeItems((SystemDbSizeItems)value, out color))
                {
                    return color;
                }
            }

            // UnsetValue makes the binding use its fallback or default value instead of a color.
            return DependencyProperty.UnsetValue;
        }
        
        private bool ConvertSystemDbSizeItems(SystemDbSizeItems item, out Color color)
        {
            // The out parameter must be assigned on every path, so it starts as Transparent;
            // callers use it only when the method returns true.
            color = Colors.Transparent;
            bool convertOk = true;

            switch (item)
            {
                case SystemDbSizeItems.ApplicationMessages:
                    color = _applicationMessagesColor;
                    break;
                case SystemDbSizeItems.GlobalFieldData:
                    color = _globalDataColor;
                    break;
                case SystemDbSizeItems.LibrarianData:
                    color = _librarianDataColor;
                    break;
                case SystemDbSizeItems.PrintJobBarTenderDocs:
                    color = _barTenderDocumentsColor;
                    break;
                case SystemDbSizeItems.PrintJobPrintedItemImages:
                    color = _printedItemImagesColor;
                    break;
                case SystemDbSizeItems.PrintJobTemplateData:
                    color = _templateDataColor;
                    break;
                case SystemDbSizeItems.PrinterMaestroData:
                    color = _printerMaestroDataColor;
                    break;
                case SystemDbSizeItems.Integrations:
                    color = _integrationsColor;
                    break;
                // Reached by any value the switch does not list, such as an undefined integer cast
                // to the enum. Returning false makes Convert return UnsetValue.
                default:
                    convertOk = false;
                    break;
            }

            return convertOk;
        }
    }
}
