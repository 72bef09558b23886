#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;

#endregion

namespace Seagull.BtSystem.Wizard.LogDb
    {
    /// <summary>
    /// Collects the lines of one SQL batch up to its GO and tracks where the batch sits in the
    /// source script. Outside procedures, no-op lines are stored as PRINT statements.
    /// </summary>
    internal class SQLScriptBlock
        {
        #region constants

        private static readonly string cnsCommentPrefix = "PRINT '";
        private static readonly string cnsCommentPostfix = "'";

        #endregion

        /// <summary>
        /// table of key-replacement pairs to be used when calling ToString()
        /// </summary>
        public Dictionary<string, string> Replacements
            {
            get { return m_replacements; }
            set { m_replacements = value; }
            }

        /// <summary>
        /// resource id of a message to print or log in place
        /// of a SQL_SCRIPT_NOT_RUN entry
        /// </summary>
        public string MessageID
            {
            get { return m_sMessageID; }
            set { m_sMessageID = value; }
            }

        /// <returns>
        /// Script block starting line number
        /// </returns>
        public int StartLine
            {
            get { return m_startLine; }
            set { m_startLine = value; }
            }


        /// <returns>
        /// Script block ending line number
        /// </returns>
        public int EndLine
            {
            // Example: StartLine 10 with LineCount 3 gives 12. With no lines it gives StartLine -
            // 1.
            get { return m_startLine + m_lineCount - 1; }
            }

        /// <returns>
        /// Number of lines consumed by this block
        /// </returns>
        public int LineCount
            {
            get { return m_lineCount; }
            }

        /// <returns>
        /// True if at least one line is not commented out
        /// </returns>
        public bool Enabled
            {
            get { return m_bEnabled; }
            }

        /// <returns>
        /// True if this statement is complete (ended with GO)
        /// </returns>
        public bool Complete
            {
            get { return m_bComplete; }
            }

        /// <returns>
        /// True if the block is a stored procedure creation script
        /// </returns>
        public bool Procedure
            {
            get { return m_bProcedure; }
            set { m_bProcedure = value; }
            }

        /// <returns>
        /// True if the block begins with SELECT DATABASE
        /// </returns>
        public bool HasSelectDatabase
            {
            get { return m_bHasSelectDatabase; }
            set { m_bHasSelectDatabase = value; }
            }

        /// <summary>
        /// contatenation of script lines in block
        /// </summary>
        public override string ToString()
            {
            // Replacement rewrites the stored builder, so the text stays replaced after this call.
            // Pairs apply in dictionary order, so a later key can match text inserted by an
            // earlier value.
            if (null != m_replacements)
                {
                foreach (KeyValuePair<string, string> pair in m_replacements)
                    {
                    m_builder = m_builder.Replace(pair.Key, pair.Value);
                    }
                }

            return m_builder.ToString();
            }

        public void AddLine(string sLine, bool bNoOp, bool bIsEnd)
            {
            // don't keep GO - it will be added for nonprocedures
            if (!bIsEnd)
                {
                // Procedure lines are kept verbatim. Elsewhere, no-op lines become printed text
                // instead of running.
                if (m_bProcedure || !bNoOp)
                    {
                    m_builder.AppendLine(sLine);
                    }
                else
                    {
                    // Example: abc is stored as PRINT 'abc' followed by a line break.
                    AddCommentedLine(sLine);
                    }
                }

            // assumes argument always ends with a CR LF (added by TextReader)
            ++m_lineCount;
            // Enabled becomes true at the first stored non-no-op line and stays true. A GO line
            // never sets it.
            m_bEnabled |= bNoOp == false && bIsEnd == false;
            // Reflects only the latest line: true right after a GO.
            m_bComplete = bIsEnd;
            }

        /// <summary>
        /// A blank line still counts toward LineCount and EndLine.
        /// </summary>
        public void AddLine()
            {
            m_builder.AppendLine();
            ++m_lineCount;
            }

        /// <summary>
        /// Returns empty when there is no id or no matching resource. Replacements are applied to a
        /// copy, so the block text is left unchanged.
        /// </summary>
        public string GetMessage()
            {
            if (string.IsNullOrEmpty(m_sMessageID))
                {
                return string.Empty;
                }

            string sMsg = Resources.ResourceManager.GetString(m_sMessageID, Resources.Culture);
            if (string.IsNullOrEmpty(sMsg))
                {
                return string.Empty;
                }

            StringBuilder builder = new StringBuilder(sMsg);

            if (null != m_replacements)
                {
                foreach (KeyValuePair<string, string> pair in m_replacements)
                    {
                    builder = builder.Replace(pair.Key, pair.Value);
                    }
                }

            return builder.ToString();
            }

        /// <summary>
        /// Clears everything except Replacements, so one table can be reused across blocks.
        /// </summary>
        public void Reset()
            {
            m_builder.Remove(0, m_builder.Length);
            m_sMessageID = string.Empty;
            m_startLine = 0;
            m_lineCount = 0;
            m_bProcedure = false;
            m_bComplete = false;
            m_bEnabled = false;
            m_bHasSelectDatabase = false;
            }

        private void AddCommentedLine(string sLine)
            {
            m_builder.Append(cnsCommentPrefix);
            m_builder.Append(null == sLine ? sLine : sLine.Replace("'", "''"));
            m_builder.AppendLine(cnsCommentPostfix);
            }

        /// <summary>
        /// Starts non-null. The setter accepts null, which ToString and GetMessage then skip.
        /// </summary>
        private Dictionary<string, string> m_replacements = new Dictionary<string, string>();
        private StringBuilder m_builder = new StringBuilder();
        private string m_sMessageID = string.Empty;
        private int m_startLine;
        private int m_lineCount;
        private bool m_bProcedure;
        private bool m_bComplete;
        private bool m_bEnabled;
        private bool m_bHasSelectDatabase;
        }
    }
