using System;
using System.Windows.Markup;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Gives the name of the property that a "Type.Property" path ends in, so XAML can name a
    /// property (a grid column's FieldName) the way <see cref="Utility.GetPropertyName{T}"/> does in
    /// code: <c>{IB:PropertyNameOf VariableInfo.VariableName}</c> gives "VariableName".
    /// </summary>
    public class PropertyNameOfExtension : MarkupExtension
    {
        public PropertyNameOfExtension(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Gets or sets the path, the declaring type's name and then the property's name.
        /// </summary>
        [ConstructorArgument("path")]
        public string Path { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Path.Substring(Path.LastIndexOf('.') + 1);
        }
    }

    /// <summary>
    /// The same as <see cref="PropertyNameOfExtension"/>, under the shorter name.
    /// </summary>
    public class PropertyNameExtension : PropertyNameOfExtension
    {
        public PropertyNameExtension(string path)
            : base(path)
        {
        }
    }
}
