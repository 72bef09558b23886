/*
 * Chooses the cell editor template for a row in an HTTP header grid. It reads the row's
 * DictionaryKey property and maps that text to a known header type. The header type's control kind
 * then picks a template resource by key. Unknown headers, and combo-box headers without a
 * dedicated template, fall back to the "textEditor" template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using BarTender.Services.Integrations;
using System.ComponentModel;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
   public class HttpRequestEditorTemplateSelector : DataTemplateSelector
   {
      public override DataTemplate SelectTemplate( Object item, DependencyObject container )
      {
         var cellData = (GridCellData)item;
         // Looks the property up through TypeDescriptor, so any row type works as long as it
         // exposes a DictionaryKey property.
         var dataType = TypeDescriptor.GetProperties( cellData.Data )["DictionaryKey"];
         

         // A row without that property gets no template from this selector.
         if ( dataType == null )
         {
            return null;
         }

         // The value is read as a string; a non-string value becomes null before being mapped to a
         // header type.
         string dictionaryKey = TypeDescriptor.GetProperties( cellData.Data )["DictionaryKey"].GetValue( cellData.Data ) as string;
         HttpRequestHeaderType? httpRequestHeaderType = dictionaryKey.StringToHttpRequestHeaderType();

         if ( httpRequestHeaderType == null )
         {
            //an unknown header, fall back to the text editor
            return (DataTemplate)( (FrameworkElement)container ).FindResource( "textEditor" );
         }

         switch ( httpRequestHeaderType.Value.GetControlType() )
         {
            case HttpRequestHeaderControlType.TextEdit:
               return (DataTemplate)( (FrameworkElement)container ).FindResource( "textEditor" );

            case HttpRequestHeaderControlType.SpinEdit:
               return (DataTemplate)( (FrameworkElement)container ).FindResource( "spinEditor" );

            case HttpRequestHeaderControlType.DateEdit:
               return (DataTemplate)( (FrameworkElement)container ).FindResource( "dateTimeEditor" );

            case HttpRequestHeaderControlType.ComboBox:
               // Only Connection and ContentType have their own combo-box templates.
               if ( httpRequestHeaderType.Value == HttpRequestHeaderType.Connection )
               {
                  return (DataTemplate)( (FrameworkElement)container ).FindResource( "comboboxEditorConnection" );
               }
               else if ( httpRequestHeaderType.Value == HttpRequestHeaderType.ContentType )
               {
                  return (DataTemplate)( (FrameworkElement)container ).FindResource( "comboboxEditorContentType" );
               }
               
               // Any other combo-box header breaks out here and falls back to the text editor
               // below.
               break;
         }

         return (DataTemplate)( (FrameworkElement)container ).FindResource( "textEditor" );
      }
   }
}
