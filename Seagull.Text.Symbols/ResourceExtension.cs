using System;
using System.Resources;
using System.Windows.Markup;

namespace Seagull.Text.Symbols
{
    /// <summary>
    /// Markup extension that gives the text of one of this assembly's string resources, for
    /// example <c>Header="{sgs:Resource SetVariable_Main}"</c>.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class ResourceExtension : MarkupExtension
    {
        private static readonly ResourceManager _resourceManager =
            new ResourceManager("Seagull.Text.Symbols.Properties.Resources", typeof(ResourceExtension).Assembly);

        public ResourceExtension()
        {
        }

        public ResourceExtension(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Name of the string resource.
        /// </summary>
        [ConstructorArgument("key")]
        public string Key { get; set; }

        /// <summary>
        /// The text in the current UI culture; null for a key the resources do not hold.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _resourceManager.GetString(Key);
        }
    }
}
