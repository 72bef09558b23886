/*
 * LoadEagerly has the same value as LoadAll, so the two cannot be told apart at run time.
 */
namespace Seagull.BtSystem.DataAccess
{
    public enum ECacheLoadMethod
    {
        LoadAll,
        LoadEagerly = LoadAll,
        LoadLazy
    }
}
