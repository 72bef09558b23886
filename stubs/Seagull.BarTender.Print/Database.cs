// Stand-in for the label print engine SDK: the database connections and query prompts of a label document.
using System;
using System.Collections.Generic;

namespace Seagull.BarTender.Print.Database
{
    public abstract class DatabaseConnection
    {
        public string Name { get; internal set; }

        /// <summary>
        /// A connection of the kind named like its class (ODBC, OLEDB, SAPIDoc, TextFile).
        /// </summary>
        internal static DatabaseConnection Create(string kind)
        {
            switch (kind)
            {
                case "ODBC": return new ODBC();
                case "OLEDB": return new OLEDB();
                case "SAPIDoc": return new SAPIDoc();
                case "TextFile": return new TextFile();
                default: throw new FormatException("Unknown database connection kind: " + kind);
            }
        }
    }

    public class ODBC : DatabaseConnection
    {
        public string UserID { get; internal set; }

        public string SQLStatement { get; internal set; }
    }

    public class OLEDB : DatabaseConnection
    {
        public string UserID { get; internal set; }

        public string SQLStatement { get; internal set; }
    }

    public class SAPIDoc : DatabaseConnection
    {
        public string IDocFileName { get; internal set; }
    }

    public class TextFile : DatabaseConnection
    {
    }

    public class DatabaseConnections : List<DatabaseConnection>
    {
        internal DatabaseConnections()
        {
            QueryPrompts = new QueryPrompts();
        }

        /// <summary>
        /// The prompts whose replies go into the connections' queries.
        /// </summary>
        public QueryPrompts QueryPrompts { get; private set; }
    }

    public class QueryPrompt
    {
        public string Name { get; internal set; }

        public string DefaultReply { get; set; }
    }

    public class QueryPrompts : List<QueryPrompt>
    {
        internal QueryPrompts()
        {
        }
    }
}
