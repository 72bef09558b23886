/*
 * Chooses the grid cell editor for an HTTP request header row. The choice depends on the row's
 * DictionaryKey, which is parsed into a header type, and on that type's control type. The result
 * is a DataTemplate resource looked up from the cell's container, with "textEditor" as the
 * fallback.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    #region Using Directives

    using System.Windows.Controls;
    using System.Windows;
    using DevExpress.Xpf.Grid;
    using System.ComponentModel;
    using DevExpress.Xpf.Editors;

    #endregion

    public class HttpRequestEditorTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var cellInfo = (GridCellData)item;
            // DictionaryKey is read through TypeDescriptor, so any row object exposing that
            // property works. Rows without it get no template from this selector.
            var dictionaryKeyProperty = TypeDescriptor.GetProperties(cellInfo.Data)["DictionaryKey"];
            if (dictionaryKeyProperty == null)
            {
                return null;
            }

            var key = TypeDescriptor.GetProperties(cellInfo.Data)["DictionaryKey"].GetValue(cellInfo.Data) as string;
            var headerType = key.StringToHttpRequestHeaderType();

            if (headerType == null)
            {
                // return default editor
                return (DataTemplate)(container as FrameworkElement).FindResource("textEditor");
            }

            // Each control type maps to a resource key. Only the Connection and ContentType
            // headers have dedicated combo box templates; any other ComboBox header breaks out and
            // falls back to "textEditor".
            switch (headerType.Value.GetControlType())
            {
                case HttpRequestHeaderControlType.TextEdit:
                    return (DataTemplate)(container as FrameworkElement).FindResource("textEditor");
                case HttpRequestHeaderControlType.SpinEdit:
                    return (DataTemplate)(container as FrameworkElement).FindResource("spinEditor");
                case HttpRequestHeaderControlType.DateEdit:
                    return (DataTemplate)(container as FrameworkElement).FindResource("dateTimeEditor");
                case HttpRequestHeaderControlType.ComboBox:
                    if (headerType.Value == HttpRequestHeaderType.Connection)
                    {
                        return (DataTemplate)(container as FrameworkElement).FindResource("comboboxEditorConnection");
                    }
                    else if (headerType.Value == HttpRequestHeaderType.ContentType)
                    {
                        return (DataTemplate)(container as FrameworkElement).FindResource("comboboxEditorContentType");
                    }
                    break;
            }

            return (DataTemplate)(container as FrameworkElement).FindResource("textEditor");
        }
    }
}
