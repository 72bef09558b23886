/*
 * XAML markup extension that returns a MultiBinding joining two values: the target element itself,
 * and a one-way binding built from the extension's Path, XPath and source settings. Both values go
 * to a ResourceKeyToResourceConverter, which receives the caller's Converter, ConverterParameter
 * and StringFormat as its own properties instead of the MultiBinding getting them.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    public class ResourceKeyBindingExtension : MarkupExtension
    {

        public ResourceKeyBindingExtension() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The mode is fixed to OneWay, and the extension exposes no Mode setting.
            var source = new Binding
                {
                    BindsDirectlyToSource = BindsDirectlyToSource,
                    Mode = BindingMode.OneWay,
                    Path = Path,
                    XPath = XPath
                };

            // Only one source setting is applied, in the order ElementName, RelativeSource,
            // Source. For example, with both ElementName and Source set, Source is ignored. With
            // none set, the binding falls back to the DataContext.
            if (ElementName != null)
            {
                source.ElementName = ElementName;
            }
            else if (RelativeSource != null)
            {
                source.RelativeSource = RelativeSource;
            }
            else if (Source != null)
            {
                source.Source = Source;
            }

            var resourceKeyBinding = new Binding();
            // Binding to Self makes the first converter input the element that owns the target
            // property.
            resourceKeyBinding.RelativeSource = new RelativeSource {Mode = RelativeSourceMode.Self};

            var theBinding = new MultiBinding()
                                 {
                                     Bindings = {resourceKeyBinding, source},
                                     Converter = new ResourceKeyToResourceConverter()
                                                     {
                                                         ResourceKeyConverter = Converter,
                                                         ConverterParameter = ConverterParameter,
                                                         StringFormat = StringFormat
                                                     }
                                 };
            // Delegating to the MultiBinding lets it produce the value WPF applies to the target
            // property.
            return theBinding.ProvideValue(serviceProvider);
        }

        [DefaultValue(null)]
        public PropertyPath Path { get; set; }

        [DefaultValue(null)]
        public string XPath { get; set; }

        [DefaultValue(null)]
        public string ElementName { get; set; }

        [DefaultValue(null)]
        public RelativeSource RelativeSource { get; set; }

        [DefaultValue(null)]
        public object Source { get; set; }

        [DefaultValue(false)]
        public bool BindsDirectlyToSource { get; set; }

        [DefaultValue(null)]
        public IValueConverter Converter { get; set; }

        [DefaultValue(null)]
        public object ConverterParameter { get; set; }

        [DefaultValue(null)]
        public string StringFormat { get; set; }        
    }
}
