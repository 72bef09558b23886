using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Adds parameters to a stored procedure and reads output parameters back.
    /// </summary>
    public static class DbCommandHelper
    {
        /// <summary>
        /// A null value is sent as DBNull.
        /// </summary>
        public static DbParameter CreateAddParam(DbStoredProcedure procedure, string paramName, ParameterDirection direction, object theValue)
        {
            DbParameter param = procedure.Command.CreateParameter();
            param.ParameterName = paramName;
            param.Direction = direction;
            param.Value = theValue ?? DBNull.Value;
            procedure.Command.Parameters.Add(param);
            return param;
        }

        public static DbParameter CreateAddParam(DbStoredProcedure procedure, string paramName, ParameterDirection direction, object theValue, DbType theType, int theSize)
        {
            DbParameter param = CreateAddParam(procedure, paramName, direction, theValue);
            param.DbType = theType;
            param.Size = theSize;
            return param;
        }

        /// <summary>
        /// theType is the provider's own type code (SqlDbType for SQL Server), else a DbType.
        /// </summary>
        public static DbParameter CreateAddParam(DbStoredProcedure procedure, string paramName, ParameterDirection direction, object theValue, int theType, int theSize)
        {
            DbParameter param = CreateAddParam(procedure, paramName, direction, theValue);
            SqlParameter sqlParam = param as SqlParameter;
            if (sqlParam != null)
            {
                sqlParam.SqlDbType = (SqlDbType)theType;
            }
            else
            {
                param.DbType = (DbType)theType;
            }
            param.Size = theSize;
            return param;
        }

        /// <summary>
        /// Null or DBNull gives an empty string.
        /// </summary>
        public static string ParseStringParam(DbParameter param)
        {
            if (param.Value == null || param.Value == DBNull.Value)
            {
                return string.Empty;
            }
            return param.Value.ToString();
        }

        /// <summary>
        /// False, with value 0, when the parameter holds null or DBNull.
        /// </summary>
        public static bool ParseIntParam(DbParameter param, out int value)
        {
            value = 0;
            if (param.Value == null || param.Value == DBNull.Value)
            {
                return false;
            }
            value = Convert.ToInt32(param.Value);
            return true;
        }

        /// <summary>
        /// False, with DateTime.MinValue, when the parameter holds null or DBNull.
        /// </summary>
        public static bool ParseDateParam(DbParameter param, out DateTime value)
        {
            value = DateTime.MinValue;
            if (param.Value == null || param.Value == DBNull.Value)
            {
                return false;
            }
            value = Convert.ToDateTime(param.Value);
            return true;
        }
    }
}
