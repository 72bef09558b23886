/*
 * Turns an IDataEntity into provider-specific SQL for delete, insert, select and update, using
 * integer flags to choose key and field sets. AssignValues copies a result DataRow back into the
 * entity.
 */
using System.Data;

namespace Seagull.BtSystem.DataAccess
{
    public interface ISqlAssistant
    {
        string EmitDelete(IDataEntity iEntity, int keyFlag);
        string EmitInsert(IDataEntity iEntity, bool bAutoNumber);
        string EmitSelect(IDataEntity iEntity, ESqlSelect selectType, ETableLockType lockType, int fieldFlag, int keyFlag);
        string EmitUpdate(IDataEntity iEntity, int keyFlag);
        int AssignValues(IDataEntity iEntity, DataRow row);  // used for Select
        string ConformEntityName(string originalName);
        string QuoteValue(string value);
        string MakeVarcharConstant(string value);
    }
}
