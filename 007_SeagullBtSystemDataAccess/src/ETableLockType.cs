/*
 * None is value 0, so it is the default for an unset field of this type.
 */
namespace Seagull.BtSystem.DataAccess
{
    public enum ETableLockType
    {
        None,
        NoLock,
        Exclusive
    }
}
