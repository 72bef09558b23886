/*
 * Declares a public class with no members in the integration service namespace.
 */
namespace Seagull.Administration.Module.IntegrationService
{
    using Microsoft.Win32;

    public class RegistrySupport
    {
    }
}
