namespace BarTender.Services.Integrations
{
    using System;

    /// <summary>
    /// A static class containing extended methods for working with variable data type values.
    /// </summary>
    public static class VariableDataTypeExtension
    {
        /// <summary>
        /// Gets the .NET type for a variable data type.
        /// </summary>
        /// <param name="variableDataType">The variable data type.</param>
        /// <returns>The corresponding .NET type.</returns>
        public static Type ToClrType(this VariableDataType variableDataType)
        {
            switch (variableDataType)
            {
                // Any value other than Decimal, including an undefined enum value, maps to string.
                case VariableDataType.Decimal:
                    return typeof(decimal);

                case VariableDataType.Text:
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Gets the variable data type for a .NET type.
        /// </summary>
        /// <param name="clrType">The .NET type.</param>
        /// <returns>The corresponding variable data type.</returns>
        public static VariableDataType ToVariableDataType(this Type clrType)
        {
            // Every numeric CLR type collapses to Decimal, so the mapping does not round-trip: int
            // becomes Decimal, which maps back to decimal. All other types become Text.
            if (Seagull.Framework.Utility.TypeExtensions.NumericTypes.Contains(clrType))
            {
                return VariableDataType.Decimal;
            }

            return VariableDataType.Text;
        }
    }
}
