using System;

namespace Seagull.Repository
{
    /// <summary>
    /// What the current user may do with a stored item.
    /// </summary>
    [Flags]
    public enum RepositoryItemPermissions
    {
        None = 0,
        Read = 1,
        Write = 2
    }
}
