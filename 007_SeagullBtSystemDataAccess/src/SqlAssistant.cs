using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Seagull.BtSystem.Support;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Extend this class to provide SQL statement emitters, etc., for database connectors.
    /// </summary>
    public abstract class SqlAssistant : ISqlAssistant
    {
        #region Emitters

        public abstract string EmitDelete(IDataEntity iEntity, int keyFlag);

        public abstract string EmitInsert(IDataEntity iEntity, bool bAutoNumber);

        public abstract string EmitSelect(IDataEntity iEntity, ESqlSelect selectType, ETableLockType lockType, int fieldFlag, int keyFlag);

        public abstract string EmitUpdate(IDataEntity iEntity, int keyFlag);

        #endregion Emitters

        #region Routines

        /// <summary>
        /// Assign as many values as possible from row colums to the selected fields of the given entity.
        /// </summary>
        /// <param name="iEntity">Some string-searchable instance that has implemented the interface.</param>
        /// <param name="row">A valid <see cref="DataRow"/> from a <see cref="DataTable"/>.</param>
        /// <returns>Zero if no values were assigned, otherwise a positive number.</returns>
        public virtual int AssignValues(IDataEntity iEntity, DataRow row)
        {
            // A null entity or row assigns nothing and returns 0.
            if (iEntity == null || row == null)
            {
                return (0);
            }
            int nRet = 0;

            foreach (IDbField iField in iEntity)
            {
                if (iField == null || !iField.Selected)
                {
                    continue;
                }
                // The DataRow indexer throws ArgumentException when the column is missing, so
                // every selected field needs a matching column in the row.
                object value = row[iField.ColumnName];
                // DBNull values are skipped, so the field keeps its previous value and is not
                // counted.
                if (value.GetType() != typeof(DBNull))
                {
                    iField.SetValue(value);
                    ++nRet;
                }
            }
            return (nRet);
        }

        /// <summary>
        /// Corrects names for use in SQL statements. Example: SQL ANSI, column names cannot contain special characters; this provides
        /// a method to outfit a column name without special characters as "specified" with, for example, brackets.
        /// </summary>
        /// <param name="originalName">Entity name.</param>
        /// <returns>String suitable for injection into a statement.</returns>
        public virtual string ConformEntityName(string originalName)
        {
            return (originalName);
        }

        /// <summary>
        /// Correct a value for certain special cases so that single quotes, used in SQL as string delimiters, are used correctly.
        /// </summary>
        /// <param name="value">String in Windows format.</param>
        /// <returns>Conformed string.</returns>
        public virtual string QuoteValue(string value)
        {
            // The base version quotes with double quotes and doubles embedded ones.
            // SqlAssistantSql overrides it to use single quotes.
            return ("\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"");
        }

        /// <summary>
        /// Forces a string of characters into quotes correctly. For SQL Server takes into effect whether the
        /// string requires PCDATA, for example.
        /// </summary>
        /// <param name="value">String to convert.</param>
        /// <returns>String represented as a database constant (including quotes).</returns>
        public virtual string MakeVarcharConstant(string value)
        {
            // Example: it's becomes N'it''s', and null becomes N''.
            return ("N'" + (value ?? string.Empty).Replace("'", "''") + "'");
        }

        #endregion Routines

        #region Implementation
        
        /// <summary>
        /// Place the entity name-values from the column pair collection to the given name-values
        /// dictionary.
        /// </summary>
        /// <param name="iEntity">Table-like interface that has list of data-aware interfaces. Cannot be null; not checked for valid values.</param>
        /// <param name="flag">Include flag.</param>
        /// <param name="bAllowNulls">True pulls the null data from the entity instance and sends it to the back end,
        /// otherwise the null collumns will be dropped.</param>
        /// <param name="namesValues">Destination name-value pairs.</param>
        /// <returns>Returns the same count as the name-value pair count.</returns>
        protected virtual int CollectDbFields(IDataEntity iEntity, int flag, bool bAllowNulls, Dictionary<string, string> namesValues)
        {
            StringBuilder builder = new StringBuilder();

            // The destination is cleared first, so a caller may pass in a reused dictionary.
            namesValues.Clear();
            foreach (IDbField iField in iEntity)
            {
                if (iField == null || !iField.Test(flag))
                {
                    continue;
                }
                if (iField.IsNull)
                {
                    if (bAllowNulls)
                    {
                        // Dictionary.Add throws ArgumentException if two fields conform to the
                        // same column name.
                        namesValues.Add(ConformEntityName(iField.ColumnName), ConformValue(builder, iField));
                    }
                }
                else
                {
                    namesValues.Add(ConformEntityName(iField.ColumnName), ConformValue(builder, iField));
                }
            }
            return (namesValues.Count);
        }

        protected virtual void CollectDbFields(IDataEntity iEntity, int flag, Dictionary<string, string> namesValues, int whereFlag, Dictionary<string, string> wherePairs)
        {
            StringBuilder builder = new StringBuilder();

            namesValues.Clear();
            wherePairs.Clear();
            foreach (IDbField iField in iEntity)
            {
                if (iField == null)
                {
                    continue;
                }
                // Non-null fields that pass whereFlag go only to the WHERE list, never also to the
                // SET list. A null field that passes whereFlag falls through and lands in
                // namesValues if it passes flag.
                if (iField.Test(whereFlag) && !iField.IsNull)
                {
                    wherePairs.Add(ConformEntityName(iField.ColumnName), ConformValue(builder, iField));
                }
                else if (iField.Test(flag))
                {
                    namesValues.Add(ConformEntityName(iField.ColumnName), ConformValue(builder, iField));
                }
            }
        }

        /// <summary>
        /// Transform an <see cref="IDbField"/>'s contents (including properties) into something that is statement-context
        /// sensitive.
        /// </summary>
        /// <param name="builder">A cached resource. For clients that call repeatedly, this may prevent wither heap
        /// thrashing or tying up more code in a helper method.</param>
        /// <param name="field">A reference to <see cref="IDbField"/> that is to be evalulated.</param>
        /// <returns>A <see cref="string"/> that can be used in a SQL statement. This is not a general purpose method, as
        /// the output must both be usable and will vary depending on connector type and the connectee's capabilities.</returns>
        protected virtual string ConformValue(StringBuilder builder, IDbField field)
        {
            // The base version emits ToString without quoting. Subclasses add quoting suited to
            // their provider.
            return (field.ToString());
        }
        #endregion Implementation
    }
}
