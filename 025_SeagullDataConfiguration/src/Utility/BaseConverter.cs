namespace Seagull.Data.Configuration.Utility
{
    using System;
    using System.Windows.Markup;

    /// <summary>   Base of the value converters, which XAML can name inline as markup extensions. </summary>
    public abstract class BaseConverter : MarkupExtension
    {
        /// <summary>   Returns the converter itself. </summary>
        /// <param name="serviceProvider">  The service provider. </param>
        /// <returns>   This converter. </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
