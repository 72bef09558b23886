/*
 * Treats credentials as usable only when present with a non-blank user name.
 */
namespace BarTender.Services.Integrations
{
  public static class ActionCredentialsExtension
  {
    public static bool IsValid(this ActionCredentials credentials)
    {
      return credentials != null && !string.IsNullOrWhiteSpace(credentials.UserName);
    }
  }
}
