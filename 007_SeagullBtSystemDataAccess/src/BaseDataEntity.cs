/*
 * Turns an entity's flagged fields into SQL commands and runs them over an EntityConnection.
 * Subclasses fill m_dbFields. Callers mark fields with flags such as Selected, Key and Where, and
 * the ISqlAssistant reads those flags to emit SELECT, INSERT, UPDATE or DELETE text. Each public
 * operation follows one pattern: open the connection, begin a transaction only when asked to and
 * none is active, run the command, commit or roll back only what it began, and close the
 * connection unless it is reusable. Selected flags are cleared after each statement is built, so
 * every call needs the fields flagged again first.
 */
using System.Collections.Generic;
using System.Collections;
using System.Data.Common;
using System.Data;
using System;

using Seagull.BtSystem.Support;
using Seagull.BtSystem.BtStringResources;

namespace Seagull.BtSystem.DataAccess
{   /// <summary>
    /// A class that acts as a template for all data entities.
    /// </summary>
    public class BaseDataEntity : IDataEntity, IEnumerable<IDbField>
    {
        /// <summary>
        /// Name of the table the entity maps to; it stays empty when the parameterless constructor
        /// is used.
        /// </summary>
        protected string m_sTableName = string.Empty;
        /// <summary>
        /// Upper bound on the SQL characters copied into an EntityException: a 3000-character
        /// statement is cut to its first 1024, and a 200-character one is kept whole.
        /// </summary>
        private const int cnMessageLimit = 1024;

        // The context we use during database operations
        // Connection exposes both the active connection object and its underlying DbContext object.
        private EntityConnection m_connection;

        // A helper class that manages SQL generation and parameterization for a given strategy
        // This is the type specific to the 'back end' we are using, such as an Sql\Server or Oracle implementation.
        private ISqlAssistant m_SqlAssistant;

        /// <summary>
        /// Field list walked by the flag helpers and by enumeration. It is null until a subclass
        /// constructor assigns it; while null, ToggleAllFlags does nothing but enumerating the
        /// entity throws.
        /// </summary>
        protected IDbField[] m_dbFields;

        // Basic constructors for this object, so that we can create strongly types versions for the different data entities.
        public BaseDataEntity() { }					// 1

        /// <summary>
        /// Lets subclasses bind the entity to its table name; the field array is still left for the
        /// subclass constructor to fill.
        /// </summary>
        protected BaseDataEntity(string tableName)	// 2
        {
            m_sTableName = tableName;
        }
        /// <summary>
        /// Must be set before any database call, because every operation and PrepareEntityException
        /// dereference it without a null check.
        /// </summary>
        public EntityConnection Connection
        {
            get { return m_connection; }
            set { m_connection = value; }
        }
        /// <summary>
        /// SQL builder for the back end in use; like Connection, it must be assigned before any
        /// operation, since the Exec methods call it directly.
        /// </summary>
        public ISqlAssistant SqlAssistant
        {
            get { return m_SqlAssistant; }
            set { m_SqlAssistant = value; }
        }

        public string TableName { get { return m_sTableName; } }

        /// <summary>
        /// The base version does nothing; subclasses override it to insert and store the returned
        /// key.
        /// </summary>
        public virtual void SaveEntity()
        {
        }

        /// <summary>
        /// The base implementation stores nothing and always reports that no row existed.
        /// </summary>
        public virtual void SaveEntityUnique(int keyFlag, out bool bExisted)
        {
            bExisted = false;
        }

        #region IDataEntity INTERFACE

        /// <summary>
        /// Copies the first matching row into this entity's fields and returns what AssignValues
        /// reports for that row, or 0 when no row matched, in which case the fields keep their old
        /// values.
        /// </summary>
        public int Find(bool bTransactional, bool bUseSelectedAsKey, ETableLockType lockType)
        {
            int iRecordCount = 0;
            bool bLocallyStarted = false;
            try
            {
                this.m_connection.Open();
                if (bTransactional == true)
                {
                    // A transaction is begun here only if none is active, so a call made inside a
                    // caller's transaction neither commits nor rolls back that outer transaction.
                    bLocallyStarted = (this.m_connection.Transaction == null);
                    if (bLocallyStarted == true)
                    {
                        this.m_connection.BeginTransaction();
                    }
                }

                iRecordCount = this.ExecSelectAll(this.m_connection.Command, bUseSelectedAsKey, lockType);		// 1

                if (bLocallyStarted == true)
                {
                    this.m_connection.CommitTransaction();
                }
            }
            catch (DbSchemaVersionException) { throw; }
            catch (Exception ex)
            {
                if (bLocallyStarted == true)
                {
                    this.m_connection.RollbackTransaction();
                }
                // Other failures are wrapped with the find message and the SQL still in the
                // command; DbSchemaVersionException passes through unwrapped.
                throw this.PrepareEntityException(BtStrings.IDS_DB_FIND, ex);
            }
            finally
            {
                // A reusable connection stays open for the next call; otherwise it is closed even
                // when the operation failed.
                if (this.m_connection.Reusable == false)
                {
                    this.m_connection.Close();
                }
            }
            return iRecordCount;
        }

        /// <summary>
        /// Passes bUseSelectedAsKey true, so SetFlags gives keyFlag Selected and fieldFlag Key.
        /// Returns the scalar as int, or int.MinValue when it is null or DBNull. bFindLast switches
        /// the select to its Max form, and bUseLock asks for an exclusive lock.
        /// </summary>
        public int FindKey(bool bTransactional, bool bUseLock, bool bFindLast)
        {
            int iAssignedKey = this.ExecScalar(bFindLast ? ECommandType.FindLast : ECommandType.Find, bTransactional, bUseLock, true);		// 1
            return iAssignedKey;
        }

        /// <summary>
        /// With bUseSelectedAsKey false, SetFlags gives keyFlag Key and fieldFlag Selected; this
        /// count never requests a lock.
        /// </summary>
        public int Count(bool bTransactional, bool bUseSelectedAsKey)
        {
            int result = this.ExecScalar(ECommandType.Count, bTransactional, false, bUseSelectedAsKey);			// 1
            return result;
        }

        /// <summary>
        /// Runs the statement from EmitInsert(this, true) through ExecScalar and returns its scalar
        /// as the assigned key, or int.MinValue if none comes back.
        /// </summary>
        public int Insert(bool bTransactional)
        {
            int iAssignedKey = this.ExecScalar(ECommandType.Insert, bTransactional, false, false);						// 1
            return iAssignedKey;
        }

        /// <summary>
        /// Uses EmitInsert(this, false) and returns the affected-row count from ExecuteNonQuery
        /// instead of a key.
        /// </summary>
        public int InsertNoKey(bool bTransactional)
        {
            int result = this.ExecNonQuery(ECommandType.InsertNoKey, bTransactional, true);			// 1
            return result;
        }

        /// <summary>
        /// Defaults to restricting the delete by the Key fields.
        /// </summary>
        public int Delete(bool bTransactional)
        {
            return this.Delete(bTransactional, true);
        }

        /// <summary>
        /// With bUseKeyFields false, the Where-flagged fields restrict the delete instead; returns
        /// the rows affected.
        /// </summary>
        public int Delete(bool bTransactional, bool bUseKeyFields)
        {
            int iRecordCount = this.ExecNonQuery(ECommandType.Delete, bTransactional, bUseKeyFields);		// 1
            return iRecordCount;
        }

        /// <summary>
        /// Same Key or Where choice as Delete; returns the rows affected.
        /// </summary>
        public int Update(bool bTransactional, bool bUseKeyFields)
        {
            int queryRecordsAffected = this.ExecNonQuery(ECommandType.Update, bTransactional, bUseKeyFields);		// 1
            return queryRecordsAffected;
        }

        /// <summary>
        /// Wraps the protected overload in the open, transaction and close pattern, so when
        /// bTransactional is true the existence check and the insert share one transaction.
        /// </summary>
        public int InsertIfNotFound(bool bTransactional, int keyFlag, out bool bExisted)
        {
            int iAssignedKey = int.MinValue;
            bool bLocallyStarted = false;
            bExisted = false;
            try
            {
                this.m_connection.Open();
                if (bTransactional == true)
                {
                    bLocallyStarted = (this.m_connection.Transaction == null);
                    if (bLocallyStarted == true)
                    {
                        this.m_connection.BeginTransaction();
                    }
                }

                iAssignedKey = this.InsertIfNotFound(this.m_connection.Command, keyFlag, out bExisted);	// 1

                if (bLocallyStarted == true)
                {
                    this.m_connection.CommitTransaction();
                }
            }
            catch (DbSchemaVersionException) { throw; }
            catch (Exception ex)
            {
                if (bLocallyStarted == true)
                {
                    this.m_connection.RollbackTransaction();
                }
                throw this.PrepareEntityException(BtStrings.IDS_DB_INSERT_UNIQUE_FAIL, ex);
            }
            finally
            {
                // Runs after the catch block, so any exception built there has already copied the
                // failing SQL.
                this.m_connection.Command.CommandText = String.Empty;
                if (this.m_connection.Reusable == false)
                {
                    this.m_connection.Close();
                }
            }

            return iAssignedKey;
        }

        /// <summary>
        /// T needs a parameterless constructor because each row becomes a fresh entity; the flags
        /// and field values on this instance drive the select.
        /// </summary>
        public List<T> LoadCollection<T>(bool bTransactional, bool bUseSelectedAsKey, ETableLockType lockType) where T : BaseDataEntity, new()
        {
            // The table outlives the connection: rows are copied into entities after the
            // connection may already be closed.
            System.Data.DataTable table = new System.Data.DataTable();
            int iRecordCount = 0;
            bool bLocallyStarted = false;
            try
            {
                this.m_connection.Open();
                if (bTransactional == true)
                {
                    bLocallyStarted = (this.m_connection.Transaction == null);
                    if (bLocallyStarted == true)
                    {
                        this.m_connection.BeginTransaction();
                    }
                }

                iRecordCount = this.ExecSelectAll(this.m_connection.Command, table, bUseSelectedAsKey, lockType);	// 1

                if (bLocallyStarted == true)
                {
                    this.m_connection.CommitTransaction();
                }
            }
            catch (DbSchemaVersionException) { throw; }
            catch (Exception ex)
            {
                if (bLocallyStarted == true)
                {
                    this.m_connection.RollbackTransaction();
                }
                throw this.PrepareEntityException(BtStrings.IDS_DB_LOAD_FAIL, ex);
            }
            finally
            {
                if (this.m_connection.Reusable == false)
                {
                    this.m_connection.Close();
                }
            }

            // Zero rows yields null, not an empty list, so callers must test for null before
            // iterating.
            if (iRecordCount <= 0)
            {
                return null;
            }

            // Create all our entities now, assign them from the data layer, and pass them back in a collection.
            List<T> entityCollection = new List<T>();

            try
            {
                T anEntity;
                foreach (DataRow submittedRow in table.Rows)
                {
                    // Each new entity receives only field values; this method sets neither its
                    // Connection nor its SqlAssistant.
                    anEntity = new T();
                    // Every field is marked Selected while AssignValues copies the row, then
                    // cleared, so the returned entities carry no leftover Selected flags.
                    anEntity.ToggleAllSelected(true);

                    m_SqlAssistant.AssignValues(anEntity, submittedRow);

                    anEntity.ToggleAllSelected(false);
                    entityCollection.Add(anEntity);
                }
            }
            catch (DbSchemaVersionException) { throw; }
            catch (Exception ex)
            {
                // Copy failures occur after the transaction has finished, so no rollback is
                // attempted here.
                throw this.PrepareEntityException(BtStrings.IDS_DB_COPY_FAIL, ex);
            }

            return entityCollection;
        }

        #endregion IDataEntity INTERFACE

        #region Protected MEMBERS

        /// <summary>
        /// One value picks both the SQL shape and the error message; in ExecScalar, FindFirst maps
        /// to a Min select and FindLast to a Max select.
        /// </summary>
        protected enum ECommandType
        {
            Find = 0,
            FindFirst,
            FindLast,
            Count,
            Insert,
            InsertNoKey,
            Delete,
            Update
        }

        /// <summary>
        /// Fills the keyFlag and fieldFlag pair that is handed to EmitSelect as its last two
        /// arguments.
        /// </summary>
        protected static void SetFlags(ref int keyFlag, ref int fieldFlag, bool bUseSelectedAsKey)
        {
            if (bUseSelectedAsKey == false)
            {
                // The two flags swap roles. Example: false gives key Key and fields Selected; true
                // gives key Selected and fields Key.
                keyFlag = DbFlags.Key;
                fieldFlag = DbFlags.Selected;
            }
            else
            {
                keyFlag = DbFlags.Selected;
                fieldFlag = DbFlags.Key;
            }
        }

        /// <summary>
        /// Runs the full select and copies only the first row into this entity; any further rows
        /// are ignored.
        /// </summary>
        protected int ExecSelectAll(DbCommand cmd, bool bUseSelectedAsKey, ETableLockType lockType)
        {
            DataTable table = new DataTable();
            int iRecordCount = 0;
            this.ExecSelectAll(cmd, table, bUseSelectedAsKey, lockType);			// 1

            if (table.Rows.Count > 0)
            {
                DataRow submittedRow = table.Rows[0];
                this.ToggleAllSelected(true);

                iRecordCount = this.m_SqlAssistant.AssignValues(this, submittedRow);

                this.ToggleAllSelected(false);
            }

            return iRecordCount;
        }

        /// <summary>
        /// Builds the select from the current flags, clears Selected, fills the caller's table and
        /// returns its row count. It neither opens the connection nor handles transactions, so
        /// callers must do both.
        /// </summary>
        protected int ExecSelectAll(DbCommand cmd, DataTable table, bool bUseSelectedAsKey, ETableLockType lockType)
        {
            DbDataAdapter bridge = EntityFactory.DbFactory.CreateDataAdapter();

            int keyFlag = 0;
            int fieldFlag = 0;
            SetFlags(ref keyFlag, ref fieldFlag, bUseSelectedAsKey);

            cmd.CommandText = this.m_SqlAssistant.EmitSelect(this, ESqlSelect.All, lockType, fieldFlag, keyFlag);
            this.ToggleAllSelected(false);

            bridge.SelectCommand = cmd;
            bridge.Fill(table);

            // Cleared only on success; if Fill throws, the SQL remains for PrepareEntityException
            // to report.
            cmd.CommandText = String.Empty;

            return table.Rows.Count;
        }

        /// <summary>
        /// Only Delete, InsertNoKey and Update are translated into SQL here; the returned value is
        /// ExecuteNonQuery's affected-row count.
        /// </summary>
        protected int ExecNonQuery(ECommandType cmdType, bool bTransactional, bool bUseKeyFields)
        {
            int iRecordCount = -1;
            bool bLocallyStarted = false;
            try
            {
                this.m_connection.Open();
                if (bTransactional == true)
                {
                    bLocallyStarted = (this.m_connection.Transaction == null);
                    if (bLocallyStarted == true)
                    {
                        this.m_connection.BeginTransaction();
                    }
                }

                switch (cmdType)
                {
                    case ECommandType.Delete:
                        // Key restricts the statement by key fields. Where restricts it by the
                        // fields marked through FlagSelectedForWhere.
                        this.m_connection.Command.CommandText = this.m_SqlAssistant.EmitDelete(this, bUseKeyFields ? DbFlags.Key : DbFlags.Where);
                        break;
                    case ECommandType.InsertNoKey:
                        this.m_connection.Command.CommandText = this.m_SqlAssistant.EmitInsert(this, false);
                        break;
                    case ECommandType.Update:
                        this.m_connection.Command.CommandText = this.m_SqlAssistant.EmitUpdate(this, bUseKeyFields ? DbFlags.Key : DbFlags.Where);
                        break;
                    default:
                        // !WARN! Did not parse this command type into SQL field
                        break;
                }

                // Selected is cleared before the empty-SQL check, so the flags are used up even
                // when the call fails.
                this.ToggleAllSelected(false);
                // An empty string means the assistant emitted no statement, so nothing is sent to
                // the database.
                if (String.IsNullOrEmpty(this.m_connection.Command.CommandText) == true)
                {
                    throw new EntityException(this.m_sTableName, String.Empty, String.Format(BtStrings.IDS_DB_OP_FAIL_NO_SQL, GetCommandText(cmdType)), null);
                }

                iRecordCount = this.m_connection.Command.ExecuteNonQuery();

                if (bLocallyStarted == true)
                {
                    this.m_connection.CommitTransaction();
                }
            }
            catch (DbSchemaVersionException) { throw; }
            catch (Exception ex)
            {
                if (bLocallyStarted == true)
                {
                    this.m_connection.RollbackTransaction();
                }
                // The message names the operation through GetCommandText; for example, Update maps
                // to IDS_DB_UPDATE.
                throw this.PrepareEntityException(this.GetCommandText(cmdType), ex);
            }
            finally
            {
                // Runs after the catch, so the exception built there still sees the SQL that
                // failed.
                this.m_connection.Command.CommandText = String.Empty;
                if (this.m_connection.Reusable == false)
                {
                    this.m_connection.Close();
                }
            }

            return iRecordCount;
        }

        /// <summary>
        /// ExecuteScalar yields the first column of the first row. It is converted to int, and
        /// int.MinValue is returned when it is null or DBNull. A value that cannot be converted
        /// ends up as a wrapped EntityException.
        /// </summary>
        protected int ExecScalar(ECommandType cmdType, bool bTransactional, bool bUseLock, bool bUseSelectedAsKey)
        {
            int result = int.MinValue;
            object scalar = null;
            object iSqlScalar = null;

            int keyFlag = 0;
            int fieldFlag = 0;
            SetFlags(ref keyFlag, ref fieldFlag, bUseSelectedAsKey);

            bool bLocallyStarted = false;
            try
            {
                this.m_connection.Open();
                if (bTransactional == true)
                {
                    bLocallyStarted = (this.m_connection.Transaction == null);
                    if (bLocallyStarted == true)
                    {
                        this.m_connection.BeginTransaction();
                    }
                }

                // Insert is the only scalar command built by EmitInsert; every other type becomes
                // a select whose shape the switch below chooses.
                if (cmdType == ECommandType.Insert)
                {
                    this.m_connection.Command.CommandText = this.m_SqlAssistant.EmitInsert(this, true);
                }
                else
                {
                    ESqlSelect nSelectFlag = ESqlSelect.All;

                    switch (cmdType)
                    {
                        case ECommandType.Count:
                            nSelectFlag = ESqlSelect.Count;
                            break;
                        case ECommandType.Find:
                            nSelectFlag = ESqlSelect.Fields;
                            break;
                        case ECommandType.FindFirst:
                            nSelectFlag = ESqlSelect.Min;
                            break;
                        case ECommandType.FindLast:
                            nSelectFlag = ESqlSelect.Max;
                            break;
                        default:
                            // !WARN! Did not parse this command type into SQL field
                            break;
                    }

                    // bUseLock true requests an exclusive table lock for the select; otherwise no
                    // lock is requested.
                    ETableLockType thisLock = bUseLock ? ETableLockType.Exclusive : ETableLockType.None;
                    this.m_connection.Command.CommandText = this.m_SqlAssistant.EmitSelect(this, nSelectFlag, thisLock, fieldFlag, keyFlag);
                }
                this.ToggleAllSelected(false);

                if (String.IsNullOrEmpty(this.m_connection.Command.CommandText) == true)
                {
                    throw new EntityException(this.m_sTableName, String.Empty, String.Format(BtStrings.IDS_DB_OP_FAIL_NO_SQL, GetCommandText(cmdType)), null);
                }

                scalar = this.m_connection.Command.ExecuteScalar();
                if (scalar != null && scalar != System.DBNull.Value)
                {
                    // Example: a scalar of 42L or 42m becomes int 42, while a long above
                    // int.MaxValue makes Convert throw OverflowException, which the general catch
                    // wraps.
                    iSqlScalar = Convert.ChangeType(scalar, typeof(int));
                    result = (int)iSqlScalar;
                }

                if (bLocallyStarted == true)
                {
                    this.m_connection.CommitTransaction();
                }
            }
            catch (DbSchemaVersionException) { throw; }
            catch (System.InvalidOperationException ex)
            {
                if (bLocallyStarted == true)
                {
                    this.m_connection.RollbackTransaction();
                }
                EntityException entityException = this.PrepareEntityException(this.GetCommandText(cmdType), ex);
                // Only InvalidOperationException gets ConnectionBroken set; all other exceptions
                // are wrapped without that mark.
                entityException.ConnectionBroken = true;

                throw entityException;
            }
            catch (Exception ex)
            {
                if (bLocallyStarted == true)
                {
                    this.m_connection.RollbackTransaction();
                }

                throw this.PrepareEntityException(this.GetCommandText(cmdType), ex);
            }
            finally
            {
                this.m_connection.Command.CommandText = String.Empty;
                if (this.m_connection.Reusable == false)
                {
                    this.m_connection.Close();
                }
            }

            return result;
        }


        /// <summary>
        /// Selects by the fields carrying keyFlag under an exclusive lock. If the select returns a
        /// value, sets bExisted true and returns that value as int; otherwise inserts and returns
        /// the new key, or int.MinValue if the insert returns nothing. It uses the caller's command
        /// and transaction and opens nothing itself.
        /// </summary>
        protected int InsertIfNotFound(DbCommand cmd, int keyFlag, out bool bExisted)
        {
            bExisted = false;

            // Key goes in as fieldFlag and the caller's flag as keyFlag, the same argument
            // positions SetFlags fills for ExecScalar.
            cmd.CommandText = this.m_SqlAssistant.EmitSelect(this, ESqlSelect.Fields, ETableLockType.Exclusive, DbFlags.Key, keyFlag);  // 1

            object queryVal = cmd.ExecuteScalar();
            object iSqlScalar = null;

            // Only null counts as not found here; the Selected flags are cleared before the
            // existing value is returned.
            if (queryVal != null)
            {
                bExisted = true;
                this.ToggleAllSelected(false);
                iSqlScalar = Convert.ChangeType(queryVal, typeof(int));
                return (int)iSqlScalar;
            }

            // The insert reuses the same command, so it runs in whatever transaction the select
            // ran in.
            cmd.CommandText = m_SqlAssistant.EmitInsert(this, true);		// 2

            this.ToggleAllSelected(false);
            queryVal = cmd.ExecuteScalar();

            if (queryVal != null && queryVal != System.DBNull.Value)
            {
                iSqlScalar = Convert.ChangeType(queryVal, typeof(int));
                return (int)iSqlScalar;
            }

            cmd.CommandText = String.Empty;
            return int.MinValue;
        }


        /// <summary>
        /// Builds an EntityException holding the table name, at most cnMessageLimit characters of
        /// the current CommandText, and a formatted message. Because it reads Connection.Command,
        /// callers must invoke it before CommandText is cleared.
        /// </summary>
        protected EntityException PrepareEntityException(string sMessage, Exception eOuter)
        {
            string sEmitMessage = String.Format(BtStrings.IDS_DB_FAIL_FORMAT, BtStrings.IDS_DATASERVICE_NAME, sMessage);
            int iEnd = Math.Min(this.m_connection.Command.CommandText.Length, cnMessageLimit);
            return new EntityException(this.m_sTableName, this.m_connection.Command.CommandText.Substring(0, iEnd), sEmitMessage, eOuter);
        }

        /// <summary>
        /// Maps a command type to its error message: the three find variants and Count share
        /// IDS_DB_FIND, and an unlisted value falls back to IDS_UNKNOWN.
        /// </summary>
        protected string GetCommandText(ECommandType cmdType)
        {
            switch (cmdType)
            {
                case ECommandType.Delete:
                    return BtStrings.IDS_DB_DELETE;
                case ECommandType.Find:
                case ECommandType.FindFirst:
                case ECommandType.FindLast:
                case ECommandType.Count:
                    return BtStrings.IDS_DB_FIND;
                case ECommandType.Insert:
                case ECommandType.InsertNoKey:
                    return BtStrings.IDS_DB_INSERT;
                case ECommandType.Update:
                    return BtStrings.IDS_DB_UPDATE;
            }
            return BtStrings.IDS_UNKNOWN;
        }
        #endregion Protected MEMBERS

        #region IEnumerable<IDbField> Members

        /// <summary>
        /// Yields the fields in the array order the subclass set; the array must be non-null.
        /// </summary>
        public IEnumerator<IDbField> GetEnumerator()
        {
            foreach (IDbField fld in m_dbFields)
            {
                yield return fld;
            }
        }

        #endregion IEnumerable Members

        #region IEnumerable Members

        /// <summary>
        /// The non-generic form delegates to the typed enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Called after each statement is built, which resets the selection for the next operation.
        /// </summary>
        public void ToggleAllSelected(bool bOnOff)
        {
            // This sets or clears Selected on every field, with no filter and no exclusion.
            ToggleAllFlags(DbFlags.Selected, DbFlags.None, DbFlags.None, bOnOff, true);
        }

        /// <summary>
        /// Example: ToggleAllSelectedExcept(DbFlags.Key, true) marks every field Selected except
        /// those already carrying Key.
        /// </summary>
        public void ToggleAllSelectedExcept(int excludedFlag, bool bOnOff)
        {
            ToggleAllFlags(DbFlags.Selected, DbFlags.None, excludedFlag, bOnOff, true);
        }

        public void FlagSelectedForWhere(bool bOnOff)
        {
            // Fields carrying Selected get Where set. Because old flags are removed, Selected is
            // toggled to the opposite value. With true, the selected fields move into the where
            // set.
            ToggleAllFlags(DbFlags.Where, DbFlags.Selected, DbFlags.None, bOnOff, true);
        }

        public void FlagSelectedForSubKey(bool bOnOff)
        {
            // Fields carrying Selected, except those with Key, get SubKey. Selected itself is kept.
            ToggleAllFlags(DbFlags.SubKey, DbFlags.Selected, DbFlags.Key, bOnOff, false);
        }

        // Internal access routines to modify int flag fields on internal database fields. 
        protected void ToggleAllFlags(int flag, int filterFlag, int excludedFlag, bool bOnOff, bool bRemoveOld)
        {
            // An entity with no field array is left untouched instead of failing.
            if (m_dbFields == null) { return; }

            foreach (IDbField dbFld in m_dbFields)
            {
                // Null entries in the array are skipped.
                if (dbFld == null) { continue; }
                // Exclusion wins over the filter: a field carrying excludedFlag is never changed.
                if ((excludedFlag != DbFlags.None) && dbFld.Test(excludedFlag)) { continue; }

                if (filterFlag == DbFlags.None || dbFld.Test(filterFlag))
                {
                    if (bRemoveOld)
                    {
                        if (filterFlag != DbFlags.None)
                        {
                            // Unflag the select list flag on select[xx]. 
                            // If flag==selected then we clear it so that removeOld clears the 'this selected' before setting again.
                            dbFld.Toggle(filterFlag, !bOnOff);
                        }
                    }
                    // With DbFlags.None as the filter, every non-excluded field changes; otherwise
                    // only fields that carried filterFlag when tested.
                    dbFld.Toggle(flag, bOnOff);
                }
            }
        }

    }
}
