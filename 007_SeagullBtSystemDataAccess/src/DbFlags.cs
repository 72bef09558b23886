using System;

namespace Seagull.BtSystem.DataAccess
{
    // so that these are compile-time constants (and 
    // can be used in switches or case statements)
    public static class DbFlags
    {
        public const Int32 None = 0;
        public const Int32 Key = 0x1;
        public const Int32 SubKey = 0x2;
        /// <summary>
        /// Selected has the value 0x3, the same as Key | SubKey.
        /// </summary>
        public const Int32 Selected = 0x3;
        public const Int32 Where = 0x4;
    } 
}
