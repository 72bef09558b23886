/*
 * Base class for stored-procedure commands that holds a procedure name and a timeout.
 * InitializeProcedure copies both onto a DbStoredProcedure and clears its parameters before a
 * subclass adds its own. The parameter-creation and parameter-parsing helpers pass straight
 * through to DbCommandHelper. Both Execute overloads return false here, so any real work comes
 * from subclasses.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Seagull.BtSystem.DataAccess
{
    public class BaseDbCommand
    {
        protected const int MaintenanceIsLocked = -9;

        public string Name { get; set; }

        public int Timeout { get; set; }

        public BaseDbCommand(string sProcName)
        {
            Name = sProcName;
            // The timeout starts at 0, and InitializeProcedure copies it onto the procedure
            // unchanged.
            Timeout = 0;
        }

        /// <summary>
        /// Both overloads report failure (false) unless a subclass overrides them.
        /// </summary>
        public virtual bool Execute() { return false; }
        public virtual bool Execute(EntityConnection connection, bool shareConnection, bool transactional) { return false; }

        protected virtual void InitializeProcedure(DbStoredProcedure proc)
        {
            proc.Name = Name;
            proc.Timeout = Timeout;
            // This clears any parameters left by an earlier use of the same procedure object, so
            // they are not sent again with this call.
            proc.ClearParameters();
        }

        // not static because we may want to override for special cases
        protected DbParameter CreateAddParam(DbStoredProcedure procedure, string paramName, ParameterDirection direction, object theValue)
        {
            return DbCommandHelper.CreateAddParam(procedure, paramName, direction, theValue);
        }

        protected DbParameter CreateAddParam(DbStoredProcedure procedure, string paramName, ParameterDirection direction, object theValue, DbType theType, int theSize)
        {
            return DbCommandHelper.CreateAddParam(procedure, paramName, direction, theValue, theType, theSize);
        }

        /// <summary>
        /// Same as the DbType overload, except the type is given as an int and handed to the helper
        /// as is.
        /// </summary>
        protected DbParameter CreateAddParam(DbStoredProcedure procedure, string paramName, ParameterDirection direction, object theValue, int theType, int theSize)
        {
            return DbCommandHelper.CreateAddParam(procedure, paramName, direction, theValue, theType, theSize);
        }

        // utilities
        protected string ParseStringParam(DbParameter param)
        {
            return DbCommandHelper.ParseStringParam(param);
        }

        protected bool ParseIntParam(DbParameter param, out int value)
        {
            return DbCommandHelper.ParseIntParam(param, out value);
        }

        protected bool ParseDateParam(DbParameter param, out DateTime value)
        {
            return DbCommandHelper.ParseDateParam(param, out value);
        }
    }
}
