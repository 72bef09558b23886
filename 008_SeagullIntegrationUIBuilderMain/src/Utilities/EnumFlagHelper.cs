using System;
using System.Collections.Generic;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
  /// <summary>
  /// Provides utility functions for working with flag based enumerated values.
  /// </summary>
  public static class EnumFlagHelper
  {
    /// <summary>
    /// Enables all flags for the given flag value
    /// </summary>
    /// <typeparam name="T">Enumerated type for the given flag value</typeparam>
    /// <param name="value">Flag value to append against</param>
    /// <returns>Updated value with all flags enabled</returns>
    /// <exception cref="System.ArgumentException">Value represented is not a known type.</exception>
    public static T IncludeAll<T>(this Enum value)
    {
      // ORs in every named member. For example, with A=1, B=2 and C=4, a starting value of 0 gives
      // 7. T must be the enum type itself or the final cast throws.
      Type type = value.GetType();
      var wrkVal = ((object)value);

      foreach (var name in Enum.GetNames(type))
      {
        wrkVal = ((Enum)wrkVal).Include(Enum.Parse(type, name));
      }

      return (T)wrkVal;
    }

    /// <summary>
    /// Enables the flag against the value provided.
    /// </summary>
    /// <typeparam name="T">Enumerated type for the given flag value</typeparam>
    /// <param name="value">Flag value to append against</param>
    /// <param name="append">Flag to include for the given value</param>
    /// <returns>Updated value with flag enabled</returns>
    /// <exception cref="System.ArgumentException">Value provided is not an enumerated type.</exception>
    public static T Include<T>(this Enum value, T append)
    {
      Type type = value.GetType();
      var wrkVal = ((object)value);
      // The flag is converted through the enum's underlying type, which decides the signed or
      // unsigned path below.
      var wrkValue = new _Value(append, type);

      // Flag Signed value
      if (wrkValue.Signed != null)
        wrkVal = Convert.ToInt64(value) | wrkValue.Signed.Value;
      // Flag Unsigned value
      else if (wrkValue.Unsigned != null)
        wrkVal = Convert.ToUInt64(value) | wrkValue.Unsigned.Value;

      // Enum.Parse also accepts the numeric string. With A=1 and C=4, the combined value 5 parses
      // even though no member is named 5.
      return (T)Enum.Parse(type, wrkVal.ToString());
    }

    /// <summary>
    /// Disables the flag against the value provided.
    /// </summary>
    /// <typeparam name="T">Enumerated type for the given flag value</typeparam>
    /// <param name="value">Flag value to operate against</param>
    /// <param name="remove">Flag to remove for the given value</param>
    /// <returns>Updated value with flag disabled</returns>
    /// <exception cref="System.ArgumentException">Value provided is not an enumerated type.</exception>
    public static T Remove<T>(this Enum value, T remove)
    {
      Type type = value.GetType();
      var wrkVal = ((object)value);
      // Remove clears bits with AND NOT. For example, 7 with 2 removed gives 5. Removing a bit
      // that is not set leaves the value unchanged.
      var wrkValue = new _Value(remove, type);

      // Unflag Signed value
      if (wrkValue.Signed != null)
        wrkVal = Convert.ToInt64(value) & ~wrkValue.Signed.Value;
      // Unflag Unsigned value
      else if (wrkValue.Unsigned != null)
        wrkVal = Convert.ToUInt64(value) & ~wrkValue.Unsigned.Value;

      return (T)Enum.Parse(type, wrkVal.ToString());
    }

    /// <summary>
    /// Copies the flags into a List of srcType built by reflection, so callers get a typed list
    /// instead of a List of Enum. An empty input yields an empty typed list.
    /// </summary>
    public static object FromEnumListToNonAnonymousList(List<Enum> flagList, Type srcType)
    {
      var genericListType = typeof(List<>).MakeGenericType(new[] { srcType });

      var list = Activator.CreateInstance(genericListType);

      var method = list.GetType().GetMethod("Add");

      foreach (var flag in flagList)
      {
          method.Invoke(list, new object[] { Enum.ToObject(srcType, flag) });
      }

      return list;
    }

    // Internal value storage and lookup for handling value conversions
    private class _Value
    {
      private static readonly Type _UInt32 = typeof(long);
      private static readonly Type _UInt64 = typeof(ulong);

      public readonly long? Signed;
      public readonly ulong? Unsigned;

      /// <summary>
      /// Converts the value provided to the underlying type specified
      /// </summary>
      /// <param name="value">Value that represents the given type</param>
      /// <param name="type">Type value is expected to be</param>
      public _Value(Object value, Type type)
      {
        // Ensure an enumerated type is used
        if (!type.IsEnum)
          throw new ArgumentException("Value provided is not an enumerated type!");

        // Work out what underlying type we are dealing with
        Type underlyingType = Enum.GetUnderlyingType(type);

        // Convert the provided value to its expected unsigned value where applicable
        // Otherwise signed value is assumed.
        if (underlyingType.Equals(_UInt32) || underlyingType.Equals(_UInt64))
          this.Unsigned = Convert.ToUInt64(value);
        else
          this.Signed = Convert.ToInt64(value);
      }
    }
  }
}
