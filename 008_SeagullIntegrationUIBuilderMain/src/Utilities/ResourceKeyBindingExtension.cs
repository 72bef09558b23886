/*
 * Binds a target property to a resource chosen by key. One one-way binding, built from this
 * extension's Path/XPath/source settings, yields the key. A second binding points at the target
 * element itself. Both feed a MultiBinding whose ResourceKeyToResourceConverter receives the
 * optional key converter, its parameter and the string format.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    public class ResourceKeyBindingExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var exSourceBinding = new Binding
            {
                BindsDirectlyToSource = BindsDirectlyToSource,
                Mode = BindingMode.OneWay,
                Path = Path,
                XPath = XPath,
            };
            // Only one source kind is applied, checked in the order ElementName, RelativeSource,
            // Source. With none set, the binding falls back to the data context.
            if (ElementName != null)
                exSourceBinding.ElementName = ElementName;
            else if (RelativeSource != null)
                exSourceBinding.RelativeSource = RelativeSource;            
            else if (Source != null)
                exSourceBinding.Source = Source;

            var resourceKeyBinding = new Binding();
            // The self binding is listed first and the key binding second, and the converter
            // receives its values in that order.
            resourceKeyBinding.RelativeSource = new RelativeSource { Mode = RelativeSourceMode.Self };

            var resourceLookupMultiBinding = new MultiBinding()
            {
                Bindings = { resourceKeyBinding, exSourceBinding },
                Converter = new ResourceKeyToResourceConverter
                {
                    ResourceKeyConverter = this.Converter,
                    ConverterParameter = this.ConverterParameter, 
                    StringFormat = this.StringFormat
                }
            };

            // Returning the MultiBinding's own ProvideValue result makes this extension act as
            // that MultiBinding in XAML.
            return resourceLookupMultiBinding.ProvideValue(serviceProvider);

        }

        [DefaultValue(null)]
        public PropertyPath Path { get; set; }

        [DefaultValue(null)]
        public String XPath { get; set; }

        [DefaultValue(null)]
        public String ElementName { get; set; }

        [DefaultValue(null)]
        public RelativeSource RelativeSource { get; set; }

        [DefaultValue(null)]
        public Object Source { get; set; }

        [DefaultValue(false)]
        public bool BindsDirectlyToSource { get; set; }

        [DefaultValue(null)]
        public IValueConverter Converter { get; set; }

        [DefaultValue(null)]
        public Object ConverterParameter { get; set; }

        [DefaultValue(null)]
        public String StringFormat { get; set; }
    }
    
}
