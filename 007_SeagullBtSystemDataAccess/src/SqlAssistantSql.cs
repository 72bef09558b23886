/*
 * Builds SQL Server statement text for data entities, gathering name-value pairs through the base
 * class's CollectDbFields and joining them into DELETE, INSERT, SELECT and UPDATE strings. Column
 * names are bracketed by ConformEntityName, and values are rendered as literals by ConformValue.
 * ColumnClause and WhereClause assemble the column and filter parts, and GetLockType adds a table
 * hint after the table name. Every emitter prefixes the table name with dbo. and leaves the name
 * itself unbracketed. When a DELETE, INSERT or UPDATE finds no usable fields, it returns an empty
 * string rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Seagull.BtSystem.DataAccess
{
    internal class SqlAssistantSql : SqlAssistant
    {
        #region Constants

        private const string cnsAnd = " AND ";
        private const string cnsDelete = "DELETE ";
        private const string cnsFrom = " FROM ";
        private const string cnsInsert = "INSERT INTO ";
        private const string cnsSelect = "SELECT ";
        private const string cnsAll = "* ";
        private const string cnsCount = "Count(*) ";
        private const string cnsSet = " SET ";
        private const string cnsMax = " MAX";
        private const string cnsMin = " Min";
        /// <summary>
        /// Table hint that GetLockType places right after the table name when an exclusive lock is
        /// asked for.
        /// </summary>
        private const string cnsTableLock = " WITH (TABLOCKX,XLOCK) ";
        private const string cnsNoLock = " WITH (NOLOCK) ";
        private const string cnsDboDot = " dbo.";
        private const string cnsTopOne = "TOP 1 ";
        private const string cnsUpdate = "UPDATE ";
        private const string cnsValues = " VALUES";
        private const string cnsWhere = " WHERE ";
        /// <summary>
        /// Appended to an insert only when bAutoNumber is true, so the same batch also returns the
        /// identity value generated for the new row.
        /// </summary>
        private const string cnsScope = "; SELECT SCOPE_IDENTITY()";
        private const string cnsN = "N";
        private const string cnsOpenParen = "(";
        private const string cnsCloseParen = ")";
        private const string cnsComma = ",";
        private const string cnsQuote = @"'";
        private const string cnsQuoteQuote = @"''";
        private const string cnsEqual = " = ";
        private const string cnsOpenBracket = "[";
        private const string cnsCloseBracket = "]";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Single shared instance, built once by the static constructor and handed out through
        /// Instance; the emitters keep all their working data in locals.
        /// </summary>
        static readonly SqlAssistantSql m_Instance;

        #endregion Fields

        #region Initialization

        static SqlAssistantSql()
        {
            m_Instance = new SqlAssistantSql();
        }

        #endregion Initialization

        #region Properties

        public static SqlAssistantSql Instance
        {
            get
            {
                return m_Instance;
            }
        }

        #endregion Properties

        #region SqlAssistant Members

        /// <summary>
        /// Only key-flagged fields that are not null form the WHERE clause; with none, the method
        /// returns an empty string, so it never emits a DELETE without a filter.
        /// </summary>
        public override string EmitDelete(IDataEntity iEntity, int keyFlag)
        {
            Dictionary<string, string> wherePairs = new Dictionary<string, string>();
            CollectDbFields(iEntity, keyFlag, false, wherePairs);
            if (wherePairs.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder whereClause = new StringBuilder();
            WhereClause(ref whereClause, ref wherePairs);
            return cnsDelete + cnsFrom + cnsDboDot + iEntity.TableName + cnsWhere + whereClause.ToString();
        }

        /// <summary>
        /// Builds "INSERT INTO dbo.Table([A],[B]) VALUES(a,b)" from one dictionary.
        /// </summary>
        public override string EmitInsert(IDataEntity iEntity, bool bAutoNumber)
        {
            Dictionary<string, string> namesValues = new Dictionary<string, string>();
            // Selected picks the inserted columns and null fields are dropped. An entity whose
            // selected fields are all null yields an empty string.
            int nRet = CollectDbFields(iEntity, DbFlags.Selected, false, namesValues);
            if (nRet == 0)
            {
                return string.Empty;
            }

            // Keys and Values of the same dictionary enumerate in matching order, so each column
            // lines up with its value.
            string[] columns = new String[namesValues.Keys.Count];
            namesValues.Keys.CopyTo(columns, 0);
            string columnClause = string.Join(cnsComma, columns);

            string[] values = new String[namesValues.Values.Count];
            namesValues.Values.CopyTo(values, 0);
            string valueClause = string.Join(cnsComma, values);

            return cnsInsert + cnsDboDot + iEntity.TableName + cnsOpenParen + columnClause + cnsCloseParen + cnsValues + cnsOpenParen + valueClause + cnsCloseParen + (bAutoNumber ? cnsScope : string.Empty);
        }

        /// <summary>
        /// Picks columns by fieldFlag and filters by keyFlag; the table hint comes from lockType.
        /// </summary>
        public override string EmitSelect(IDataEntity iEntity, ESqlSelect selectType, ETableLockType lockType, int fieldFlag, int keyFlag)
        {
            Dictionary<string, string> colPairs = null;
            Dictionary<string, string> wherePairs = new Dictionary<string, string>();

            StringBuilder columnClause = new StringBuilder();
            StringBuilder whereClause = new StringBuilder();

            // SelectAll passes bAllowNulls true, so key fields that are null still become WHERE
            // terms, and colPairs stays null because ColumnClause returns before reading it.
            if (selectType == ESqlSelect.SelectAll)
            {
                CollectDbFields(iEntity, keyFlag, true, wherePairs);
            }
            else
            {
                // The two-dictionary overload sends a field to WHERE when it matches keyFlag and
                // is not null; otherwise it goes to the column list if it matches fieldFlag.
                colPairs = new Dictionary<string, string>();
                CollectDbFields(iEntity, fieldFlag, colPairs, keyFlag, wherePairs);
            }
            
            ColumnClause(ref columnClause, selectType, ref colPairs);
            WhereClause(ref whereClause, ref wherePairs);

            // The WHERE keyword is added only when there are filter pairs; with none, the
            // statement reads the whole table.
            return cnsSelect + columnClause.ToString() + cnsFrom + cnsDboDot + iEntity.TableName + GetLockType(lockType) + ((wherePairs.Count > 0) ? (cnsWhere + whereClause.ToString()) : string.Empty);
        }

        public override string EmitUpdate(IDataEntity iEntity, int keyFlag)
        {
            Dictionary<string, string> namesValues = new Dictionary<string, string>();
            Dictionary<string, string> wherePairs = new Dictionary<string, string>();

            // Selected fields feed the SET list, except those that were taken as non-null key
            // fields for the WHERE clause.
            CollectDbFields(iEntity, DbFlags.Selected, namesValues, keyFlag, wherePairs);
            // Both lists must be non-empty, so an UPDATE is never emitted without a WHERE clause
            // or with an empty SET.
            if (namesValues.Count == 0 || wherePairs.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder setClause = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in namesValues)
            {
                setClause.Append(pair.Key + cnsEqual + pair.Value + cnsComma);
            }
            // Each pair was written with a trailing comma; this removes the last one, e.g. "[A] =
            // x,[B] = y," becomes "[A] = x,[B] = y".
            setClause.Remove(setClause.Length - cnsComma.Length, cnsComma.Length);
            StringBuilder whereClause = new StringBuilder();
            WhereClause(ref whereClause, ref wherePairs);

            return cnsUpdate + cnsDboDot + iEntity.TableName + cnsSet + setClause.ToString() + cnsWhere + whereClause.ToString();
        }

        public override string ConformEntityName(string originalName)
        {
            // A name that already starts with "[" is returned as is, so names are not bracketed
            // twice; "Name" becomes "[Name]".
            if (originalName.StartsWith(cnsOpenBracket))
            {
                return originalName;
            }

            return cnsOpenBracket + originalName + cnsCloseBracket;
        }

        public override string QuoteValue(string value)
        {
            // Wraps the value in single quotes and doubles any inner quote, e.g. it's becomes
            // 'it''s'; null gives ''.
            return cnsQuote + (value ?? string.Empty).Replace(cnsQuote, cnsQuoteQuote) + cnsQuote;
        }

        #endregion SqlAssistant Members

        #region Implementation

        protected void ColumnClause(ref StringBuilder sb, ESqlSelect selectType, ref Dictionary<string, string> colPairs)
        {
            // SelectAll and Count write a fixed text and return before colPairs is read.
            if (selectType == ESqlSelect.SelectAll)
            {
                sb.Append(cnsAll);
                return;
            }

            if (selectType == ESqlSelect.Count)
            {
                sb.Append(cnsCount);
                return;
            }

            string[] columns = new String[colPairs.Keys.Count];
            bool bUseParen = false;
            colPairs.Keys.CopyTo(columns, 0);
            
            // Distinct adds TOP 1 before the column list; Max and Min wrap the comma-joined
            // columns in parentheses, e.g. [A] gives " MAX([A])". Other select types get only the
            // plain list.
            switch (selectType)
            {
                case ESqlSelect.Distinct:
                    sb.Append(cnsTopOne);
                    break;
                case ESqlSelect.Max:
                    sb.Append(cnsMax + cnsOpenParen);
                    bUseParen = true;
                    break;
                case ESqlSelect.Min:
                    sb.Append(cnsMin + cnsOpenParen);
                    bUseParen = true;
                    break;
            }
            if (bUseParen)
            {
                sb.Append(string.Join(cnsComma, columns) + cnsCloseParen);
            }
            else
            {
                sb.Append(string.Join(cnsComma, columns));
            }
        }

        /// <summary>
        /// Each pair is written with a trailing " AND ", and the last one is then cut off, e.g. two
        /// pairs give "[A] = x AND [B] = y". An empty dictionary leaves sb untouched.
        /// </summary>
        protected void WhereClause(ref StringBuilder sb, ref Dictionary<string, string> wherePairs)
        {
            foreach (KeyValuePair<string, string> pair in wherePairs)
            {
                sb.Append(pair.Key + cnsEqual + pair.Value + cnsAnd);
            }

            if (wherePairs.Count > 0)
            {
                sb.Remove(sb.Length - cnsAnd.Length, cnsAnd.Length);
            }
        }

        /// <summary>
        /// Produces text that is appropriate for use in a SQL statement.
        /// </summary>
        /// <param name="builder">A cached resource. For clients that call repeatedly, this may prevent wither heap
        /// thrashing or tying up more code in a helper method.</param>
        /// <param name="iField">A reference to <see cref="IDbField"/> that is to be evalulated.</param>
        /// <returns>A <see cref="string"/> that can be used in a SQL statement. This is not a general purpose method, as
        /// the output must both be usable and will vary depending on connector type and the connectee's capabilities.</returns>
        protected override string ConformValue(StringBuilder builder, IDbField iField)
        {
            // The builder is shared across fields by CollectDbFields, so it is emptied first to
            // keep the previous field's text out.
            builder.Remove(0, builder.Length);
            // Unicode fields become N'...' literals with inner quotes doubled.
            if (iField.IsUnicode)
            {
                builder.Append(cnsN + cnsQuote + iField.ToString().Replace(cnsQuote, cnsQuoteQuote) + cnsQuote);
                return (builder.ToString());
            }
            else if (iField.IsString)
            {
                // DateTime fields are written in the invariant format yyyy-MM-ddTHH:mm:ss.fff
                // inside single quotes, independent of the current culture.
                DbField<DateTime> dtField = iField as DbField<DateTime>;
                if (dtField != null)
                {
                    builder.Append(cnsQuote + dtField.Val.ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo).Replace(cnsQuote, cnsQuoteQuote) + cnsQuote);
                    return (builder.ToString());
                }
                else
                {
                    builder.Append(cnsQuote + iField.ToString().Replace(cnsQuote, cnsQuoteQuote) + cnsQuote);
                    return (builder.ToString());
                }
            }
            else
            {
                // Non-string fields go in unquoted, exactly as ToString renders them.
                return (iField.ToString());
            }
        }

        private string GetLockType(ETableLockType tlType)
        {
            // None and any unlisted value add no hint; NoLock adds WITH (NOLOCK); Exclusive adds
            // WITH (TABLOCKX,XLOCK).
            switch (tlType)
            {
                case ETableLockType.None:
                    return (string.Empty);
                case ETableLockType.NoLock:
                    return (cnsNoLock);
                case ETableLockType.Exclusive:
                    return (cnsTableLock);
                default:
                    return (string.Empty);
            }
        }

        #endregion Implementation
    }
}
