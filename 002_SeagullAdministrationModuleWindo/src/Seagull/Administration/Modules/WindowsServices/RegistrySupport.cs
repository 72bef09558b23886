/*
 * Empty class: only a parameterless constructor, with no state.
 */
namespace Seagull.Administration.Modules.WindowsServices
{
    public class RegistrySupport
    {
        public RegistrySupport()
        {
        }
    }
}
