using System;

namespace Seagull.IntegrationUI.Management.Extensions
{
    /// <summary>
    /// Flag operations on enum values.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// The value with the flags of another value of its type added.
        /// </summary>
        public static Enum Include(this Enum value, Enum flags)
        {
            return (Enum)Enum.ToObject(value.GetType(), Convert.ToUInt64(value) | Convert.ToUInt64(flags));
        }
    }
}
