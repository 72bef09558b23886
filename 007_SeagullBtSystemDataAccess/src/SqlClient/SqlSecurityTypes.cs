/*
 * Declares flag enums for database access rights and operations, plus a callback signature for
 * error numbers and messages. It also declares UserOptions, whose combined members equal the sums
 * of their parts; for example, ConnectAndCreateSchema 3 is Connect 2 plus CreateSchema 1, and All
 * 7 covers all three.
 */
using System;

namespace Seagull.BtSystem.DataAccess.SqlClient
{
    [Flags]
    public enum DbAccessRights
    {
        None = 0,
        Connect = 1,
        CreateOn = 2,
        Upgrade = 4,
        /// <summary>
        /// 7 is Connect | CreateOn | Upgrade (1 + 2 + 4).
        /// </summary>
        FullControl = 7,
        // The rights levels by the names DbCharacteristics compares with.
        BasicRead = Connect,
        BasicCreate = CreateOn,
        Update = Upgrade
    }

    [Flags]
    public enum DbOperationFlags
    {
        None = 0,
        Delete = 1,
        Execute = 2,
        Insert = 4,
        Select = 8,
        Update = 16,
        FullAccess = 31,
        Owner = 256,
        /// <summary>
        /// 287 is FullAccess 31 plus Owner 256, and FullAccess covers all five operation bits from
        /// 1 through 16.
        /// </summary>
        FullControl = 287
    }

    public delegate void ErrorMessageDelegate(int errno, string message);

    public enum UserOptions
    {
        None = 0,
        CreateSchema = 1,
        Connect = 2,
        ConnectAndCreateSchema = 3,
        CreateDatabase = 4,
        CreateDatabaseAndSchemas = 5,
        CreateDatabaseAndConnect = 6,
        All = 7
    }
}
