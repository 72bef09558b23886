/*
 * Converts a filter expression between SQL WHERE-clause text and DevExpress filter syntax for one
 * record set. Execute picks a parse grammar and a destination grammar by direction, parses the
 * input with an Irony parser, builds a transformer around a shared FilterNodeProcessor, then walks
 * the parse tree and reads the result from that processor. CreateGrammar builds the SQL-side
 * grammar from the provider's string and date/time prefix-suffix pairs and the connection's quote
 * characters. CreateTransformer chooses the token replacer by direction and connection type.
 * Failures return null, most of them after logging an assertion.
 */
namespace Seagull.Data.Configuration.DataAccess
{
    using System;

    using Irony.Parsing;

    using Seagull.Data.Configuration.Model;
    using Seagull.Data.Configuration.Utility;
    using Seagull.Data.Core;
    using Seagull.Data.GrammarTransformer.Grammars;
    using Seagull.Data.GrammarTransformer.Processor;
    using Seagull.Framework.Extensions;
    using Seagull.Framework.Logging;

    /// <summary>   A database filter transformer. </summary>
    internal class DbFilterTransformer
    {
        /// <summary>   Identity of the log. </summary>
        private static Log _logger = new Log();

        /// <summary>   Executes the transformation. </summary>
        /// <param name="recordSet">    Set the record belongs to. </param>
        /// <param name="input">        The input text. </param>
        /// <param name="direction">    The direction. </param>
        /// <returns>   A string. </returns>
        public string Execute(RecordSetDescriptor recordSet, string input, TransformDirection direction)
        {
            // A null record set or connection stops here, before any grammar is built;
            // CreateGrammar and CreateTransformer repeat this check for their own callers.
            if (recordSet == null || recordSet.Connection == null)
            {
                _logger.Assert("bad parameter");
                return null;
            }

            // Blank or whitespace-only input yields null rather than an empty string, and nothing
            // is logged.
            if (string.IsNullOrWhiteSpace(input))
            {
                return null;
            }

            try
            {
                // The two grammars mirror each other. For SqlToDevExpress the input is parsed with
                // DevExpressFilterGrammar and the grammar from CreateGrammar supplies the
                // destination lexicon; the other direction swaps them.
                GrammarBase grammar = direction == TransformDirection.SqlToDevExpress
                                          ? new DevExpressFilterGrammar()
                                          : this.CreateGrammar(recordSet);
                GrammarBase destinationGrammar = direction == TransformDirection.SqlToDevExpress
                                                     ? this.CreateGrammar(recordSet)
                                                     : new DevExpressFilterGrammar();

                var parser = new Parser(new LanguageData(grammar));
                // The input is wrapped so it parses as a complete statement. For example, "Age >
                // 3" becomes "WHERE Age > 3" for SqlToDevExpress, or "SELECT * FROM table WHERE
                // Age > 3" otherwise.
                string source = direction == TransformDirection.SqlToDevExpress
                                    ? "WHERE " + input
                                    : "SELECT * FROM table WHERE " + input;
                var tree = parser.Parse(source);
                // A null tree or a tree without a root counts as a parse failure.
                if (tree == null || tree.Root == null)
                {
                    _logger.Assert("parse failure");
                    return null;
                }

                // This processor instance goes both to the transformer and to the iterator. The
                // output is read back from its ToString after the walk.
                var processor = new FilterNodeProcessor();
                ISqlGrammarTransformer transformer = this.CreateTransformer(
                    processor,
                    recordSet,
                    grammar.Lexicon,
                    destinationGrammar.Lexicon,
                    grammar.CanDistinguishDateTokens,
                    direction);
                // CreateTransformer returns null for a bad parameter or an unsupported connection
                // type, and it has already logged the reason.
                if (transformer == null)
                {
                    return null;
                }

                // The processor must be added and the root set before Execute walks the tree.
                var iterator = new ParseTreeIterator();
                iterator.AddProcessor(processor);
                iterator.RootNode = tree.Root;
                iterator.Execute();
                return processor.ToString();
            }
            catch (Exception e)
            {
                // Any exception is logged with its flattened message, and control falls through to
                // return null.
                _logger.Assert(e.FlattenMessage());
            }

            return null;
        }

        /// <summary>   Creates the transformer. </summary>
        /// <param name="processor">                The processor. </param>
        /// <param name="recordSet">                Set the record belongs to. </param>
        /// <param name="sourceLexicon">            The source lexicon. </param>
        /// <param name="destinationLexicon">       The destination lexicon. </param>
        /// <param name="canDistinguishDateTokens"> True to can distinguish date tokens. </param>
        /// <param name="direction">                The direction of the transformer. </param>
        /// <returns>   A FilterNodeProcessor. </returns>
        private ISqlGrammarTransformer CreateTransformer(
            FilterNodeProcessor processor,
            RecordSetDescriptor recordSet,
            GrammarLexicon sourceLexicon,
            GrammarLexicon destinationLexicon,
            bool canDistinguishDateTokens,
            TransformDirection direction)
        {
            if (recordSet == null || recordSet.Connection == null)
            {
                _logger.Assert("bad parameter");
                return null;
            }

            // SQL to DevExpress uses one replacer for every connection type. It also copies the
            // parse grammar's date-token flag onto the transformer.
            if (direction == TransformDirection.SqlToDevExpress)
            {
                ITokenReplacer devExpressTokenReplacer = new SqlToDevExpressTokenReplacer(sourceLexicon, destinationLexicon, recordSet.SyntaxHelper);
                var sqlTransformer = new SqlToDevExpressFilterTransformer(processor, devExpressTokenReplacer, recordSet);
                sqlTransformer.CanDistinguishDateTokens = canDistinguishDateTokens;
                return sqlTransformer;
            }

            // DevExpress to SQL chooses the replacer by connection type. The OleDb group (Access
            // and the SQL CE versions) shares one, Odbc, SqlServer and Db2 share another, and
            // Oracle and Text/Cdi each get their own. Any other type logs and returns null.
            ITokenReplacer tokenReplacer = null;
            switch (recordSet.Connection.DbConnectionType)
            {
                case ConnectionType.OleDb:
                case ConnectionType.Access:
                case ConnectionType.SqlCE35:
                case ConnectionType.SqlCE40:
                case ConnectionType.SqlCE50:
                    tokenReplacer = new DevExpressToOleDbTokenReplacer(sourceLexicon, destinationLexicon, recordSet.SyntaxHelper);
                    break;
                case ConnectionType.Odbc:
                case ConnectionType.SqlServer:
                case ConnectionType.Db2:
                    tokenReplacer = new DevExpressToSqlTokenReplacer(sourceLexicon, destinationLexicon, recordSet.SyntaxHelper);
                    break;
                case ConnectionType.Oracle:
                    tokenReplacer = new DevExpressToOracleTokenReplacer(sourceLexicon, destinationLexicon, recordSet.SyntaxHelper);
                    break;
                case ConnectionType.Text:
                case ConnectionType.Cdi:
                    tokenReplacer = new DevExpressToTextTokenReplacer(sourceLexicon, destinationLexicon, recordSet.SyntaxHelper);
                    break;
                default:
                    _logger.Assert("unsupported connection type");
                    return null;
            }

            // Every DevExpress-to-SQL replacer is wrapped in the same transformer type.
            return new DevExpressToSqlFilterTransformer(processor, tokenReplacer, recordSet);
        }

        /// <summary>   Creates a grammar. </summary>
        /// <param name="recordSet">    Set the record belongs to. </param>
        /// <returns>   The new grammar. </returns>
        private GrammarBase CreateGrammar(RecordSetDescriptor recordSet)
        {
            // SyntaxHelper is required here as well, because the default branch below reads its
            // quote characters.
            if (recordSet == null || recordSet.Connection == null || recordSet.SyntaxHelper == null)
            {
                _logger.Assert("bad parameter");
                return null;
            }

            // The singleton fills these lists with prefix/suffix pairs for the listed .NET type
            // names. When a lookup fails, the list is replaced by null and handed to the grammar
            // as null.
            var stringTypePairs = new System.Collections.Generic.List<Tuple<string, string>>();
            var dateTypePairs = new System.Collections.Generic.List<Tuple<string, string>>();
            var types = new System.Collections.Generic.List<string> { typeof(string).FullName };
            var singleton = ProviderDataTypesSingleton.Instance;
            if (!singleton.GetPrefixSuffixSet(recordSet.DbConnectionType, types, stringTypePairs, recordSet.Connection.ConnectionString))
            {
                stringTypePairs = null;
            }

            // The type-name list is reused: it is cleared, then holds the DateTime and TimeSpan
            // names, so both share one set of date/time pairs.
            types.Clear();
            types.Add(typeof(DateTime).FullName);
            types.Add(typeof(TimeSpan).FullName);
            if (!singleton.GetPrefixSuffixSet(recordSet.DbConnectionType, types, dateTypePairs, recordSet.Connection.ConnectionString))
            {
                dateTypePairs = null;
            }

            // Odbc and Text connections get null begin and end quotes. Every other connection type
            // takes its quote characters from the record set's SyntaxHelper.
            switch (recordSet.Connection.DbConnectionType)
            {
                case ConnectionType.Odbc:
                case ConnectionType.Text:
                    {
                        const string Start = null;
                        const string End = null;
                        return new BtSqlFilterGrammar(Start, End, stringTypePairs, dateTypePairs);
                    }
                default:
                    {
                        var start = recordSet.SyntaxHelper.BeginQuote; 
                        var end = recordSet.SyntaxHelper.EndQuote; 
                        return new BtSqlFilterGrammar(start, end, stringTypePairs, dateTypePairs);
                    }
            }
        }
    }
}
