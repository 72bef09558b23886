namespace Seagull.Data.Configuration.Utility
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using DevExpress.Xpf.Editors;

    using Seagull.Data.Configuration.Interfaces;

    /// <summary>   A value converter that tells whether a custom item's edit value is a prompt provider. </summary>
    public class IsPromptEditorProviderConverter : BaseConverter, IValueConverter
    {
        /// <summary>   Converts a value. </summary>
        /// <param name="value">        The value produced by the binding source. </param>
        /// <param name="targetType">   The type of the binding target property. </param>
        /// <param name="parameter">    The converter parameter to use. </param>
        /// <param name="culture">      The culture to use in the converter. </param>
        /// <returns>   An object. </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or any object that is not a custom item yields false instead of
            // throwing.
            var item = value as ICustomItem;
            if (item == null)
            {
                return false;
            }

            // Only the item's EditValue is tested, so the result is true only when that value
            // implements the prompt provider interface.
            return item.EditValue is IDxFilterControlPromptProvider;
        }

        /// <summary>   Converts a value. </summary>
        /// <param name="value">        The value that is produced by the binding target. </param>
        /// <param name="targetType">   The type to convert to. </param>
        /// <param name="parameter">    The converter parameter to use. </param>
        /// <param name="culture">      The culture to use in the converter. </param>
        /// <returns>   An object. </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is passed back unchanged because no boolean can be mapped back to an item.
            return value;
        }
    }
}
