/*
 * Sorts the lines of a SQL script, one at a time, into SQLScriptBlock objects. Regular
 * expressions, each of which can be replaced, detect database selection, resource message tags,
 * procedure creation, no-op statements and block terminators. ParseLine keeps a running line
 * number across calls, so a caller feeds every line of one script in order and calls Reset before
 * starting another script.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Seagull.BtSystem.UI;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.DataAccess.SqlClient;

namespace Seagull.BtSystem.Wizard.LogDb
{
    internal class SQLScriptParser
    {
        /// <summary>
        /// Group name shared by the message pattern and GetMessageID, so the pattern and the lookup
        /// must change together.
        /// </summary>
        private static readonly String cnsMessage = "message";
        /// <summary>
        /// Matching runs against the trimmed line without the Multiline option, so ^ anchors to the
        /// start of that line: "begin tran" is a no-op, while the same words after other text are
        /// not.
        /// </summary>
        private static readonly Regex cnDefaultNoOps = new Regex(@"(^begin tran|\s+commit|^IF\s+\@\@ERROR\<\>0\s+|^drop database)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Only a line that is exactly GO after trimming, in any letter case, ends a block; "GO 5"
        /// does not match.
        /// </summary>
        private static readonly Regex cnDefaultBlockEnd = new Regex(@"(^GO$)", RegexOptions.IgnoreCase);
        private static readonly Regex cnDefaultCreateProc = new Regex(@"create proc", RegexOptions.IgnoreCase);
        private static readonly Regex cnDefaultUse = new Regex(@"^use\s+\[\s*\$\(dbname\)\s*\]", RegexOptions.IgnoreCase);
        /// <summary>
        /// Captures the resource name after RESOURCE:, so a line such as "-- RESOURCE: IDS_X"
        /// yields IDS_X.
        /// </summary>
        private static readonly Regex cnDefaultMessage = new Regex(@"RESOURCE:\s*(?<" + cnsMessage + @">IDS_\w+)", RegexOptions.IgnoreCase);

        private Regex m_rgxNoOps = cnDefaultNoOps;
        private Regex m_rgxBlockEnd = cnDefaultBlockEnd;
        private Regex m_rgxProcedure = cnDefaultCreateProc;
        private Regex m_rgxUse = cnDefaultUse;
        private Regex m_rgxMessage = cnDefaultMessage;
        /// <summary>
        /// Counts every line passed to ParseLine since construction or the last Reset, including
        /// blank ones.
        /// </summary>
        private int m_lineNumber;

        /// <summary>
        /// Setting NoOp, Use or Message expressions to null turns that check off, because the
        /// private helpers test for null before matching.
        /// </summary>
        public Regex NoOpExpression
        {
            get { return m_rgxNoOps; }
            set { m_rgxNoOps = value; }
        }

        /// <summary>
        /// ProcedureExpression and EndExpression are matched without a null check, so they must
        /// stay non-null.
        /// </summary>
        public Regex ProcedureExpression
        {
            get { return m_rgxProcedure; }
            set { m_rgxProcedure = value; }
        }

        public Regex EndExpression
        {
            get { return m_rgxBlockEnd; }
            set { m_rgxBlockEnd = value; }
        }

        public Regex UseExpression
        {
            get { return m_rgxUse; }
            set { m_rgxUse = value; }
        }

        public Regex MessageExpression
        {
            get { return m_rgxMessage; }
            set { m_rgxMessage = value; }
        }

        /// <summary>
        /// Returns false for null, empty or whitespace-only lines, which are still recorded in the
        /// block as empty lines, and true for content lines, which are trimmed before matching and
        /// storing.
        /// </summary>
        public Boolean ParseLine(String sLine, SQLScriptBlock block)
        {
            ++m_lineNumber;

            // The first line handed to a fresh block fixes its StartLine; for example, if the
            // third line of a script opens a new block, that block's StartLine is 3.
            if (block.StartLine == 0)
                block.StartLine = m_lineNumber;

            if (String.IsNullOrEmpty(sLine))
            {
                block.AddLine();
                return false;
            }

            String sScript = sLine.Trim();

            if (String.IsNullOrEmpty(sScript))
            {
                block.AddLine();
                return false;
            }

            /*
             * Select, MessageID, Procedure, Need NoOp, End info.
             */
            if (ContainsUse(sScript))
                block.HasSelectDatabase = true;
            String sMessageID = GetMessageID(sScript);
            // The ID is replaced only when a tag is found, so within one block the last tagged
            // line wins.
            if (!String.IsNullOrEmpty(sMessageID))
                block.MessageID = sMessageID;

            Match expression = m_rgxProcedure.Match(sScript);
            if (expression.Success)
                block.Procedure = true;

            Boolean bNoOpNeeded = NoOpIsNecessary(sScript);

            // The terminator result goes into AddLine together with the line, so the block itself
            // records that this line ends it.
            expression = m_rgxBlockEnd.Match(sScript);

            /*
             * Add this line.
             */
            block.AddLine(sScript, bNoOpNeeded, expression.Success);

            return true;
        }

        /// <summary>
        /// Only the line counter is rewound; blocks already filled keep their line numbers.
        /// </summary>
        public void Reset()
        {
            m_lineNumber = 0;
        }

        #region Private Helpers

        private Boolean NoOpIsNecessary(String sScript)
        {
            if (m_rgxNoOps == null)
                return false;

            Match expression = m_rgxNoOps.Match(sScript);
            return expression.Success;
        }

        private Boolean ContainsUse(String sScript)
        {
            if (m_rgxUse == null)
                return false;

            Match expression = m_rgxUse.Match(sScript);
            return expression.Success;
        }

        private String GetMessageID(String sScript)
        {
            if (m_rgxMessage == null)
                return String.Empty;

            Match expression = m_rgxMessage.Match(sScript);
            if (!expression.Success)
                return String.Empty;

            return expression.Groups[cnsMessage].Value;
        }

        #endregion    
    }
}
