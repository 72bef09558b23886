/*
 * Contract for a table-mapped object. It enumerates its DbField columns and holds the connection
 * and the ISqlAssistant that emits its SQL. It offers flag toggles plus count, find, insert,
 * update and delete operations, each taking a transactional switch. LoadCollection builds a list
 * of a concrete BaseDataEntity type, which must have a parameterless constructor.
 */
using System.Collections.Generic;
using System.Collections;

namespace Seagull.BtSystem.DataAccess
{
    public interface IDataEntity : IEnumerable<IDbField>, IEnumerable
    {
        // Stuff every real database object just has to have
        string TableName { get; }
        EntityConnection Connection { get; set; }
        ISqlAssistant SqlAssistant { get; set; }

        // field flags
        void ToggleAllSelected(bool bOnOff);
        void FlagSelectedForWhere(bool bOnOff);

        // Basic database access functions
        int Count(bool bTransactional, bool bUseSelectedAsKey);
        int Find(bool bTransactional, bool bUseSelectedAsKey, ETableLockType lockType);
        int FindKey(bool bTransactional, bool bUseLock, bool bFindLast);
        int Insert(bool bTransactional);
        int InsertNoKey(bool bTransactional);
        int Delete(bool bTransactional);
        int Update(bool bTransactional, bool bUseKeyFields);
        int InsertIfNotFound(bool bTransactional, int keyFlag, out bool bExisted);

        // Cache Emulation
        List<T> LoadCollection<T>(bool bTransactional, bool bUseSelectedAsKey, ETableLockType lockType) where T : BaseDataEntity, new();
    }
}
