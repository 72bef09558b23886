/*
 * Compares an object's runtime type full name with MS.Internal.NamedObject; null throws.
 */
namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
  public static class ConverterHelper
  {
    public static bool IsNamedObject(object obj)
    {
      return (obj.GetType().FullName == "MS.Internal.NamedObject");
    }
  }
}
