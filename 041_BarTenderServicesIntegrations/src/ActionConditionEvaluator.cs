/*
 * Parses a condition once into an Irony parse tree and then evaluates it against a run's variables
 * as often as needed. Parse rejects unknown function names before building the evaluator, so a bad
 * condition fails when it is read rather than during a run. IsTrue walks the tree recursively
 * through Evaluate, which dispatches on term names to predicates, function calls and leaf tokens.
 * Every ordering goes through Compare, whose null result for a single null side makes the ordered
 * operators false. The tree and the data-type map are only read after construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Irony.Parsing;
using Seagull.Data.GrammarTransformer.Grammars;
using Seagull.Framework.Utility;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// A run condition in the criteria language of the builder's condition editor, e.g.
    /// <c>Not IsNullOrEmpty([%FileName%]) And [%Count%] &gt; 5</c>, read with the criteria grammar of
    /// Seagull.Data.GrammarTransformer and evaluated over the variables of a run. A name in brackets is a
    /// variable (percent signs around it are optional); an unset variable is null. Values compare as
    /// numbers when both are numbers (or the variable is typed Decimal), as dates when one is a date, else
    /// as text (ordinal).
    /// </summary>
    internal class ActionConditionEvaluator
    {
        /// <summary>
        /// Built once and shared by every Parse call; each call creates its own Parser over it.
        /// </summary>
        private static readonly LanguageData _language = new LanguageData(new DevExpressFilterGrammar());

        /// <summary>
        /// Checked case-insensitively by CheckFunctions. CallFunction treats any name it does not
        /// match as Iif, so this list is what keeps other names out of that branch.
        /// </summary>
        private static readonly string[] _functions =
        {
            "IsNullOrEmpty", "Contains", "StartsWith", "EndsWith", "Upper", "Lower", "Len", "Trim", "Substring", "Concat", "Iif", "IsNull"
        };

        private readonly ParseTreeNode _condition;
        /// <summary>
        /// Case-insensitive, so [%count%] finds a type declared as Count; a later duplicate in the
        /// type list overwrites an earlier one.
        /// </summary>
        private readonly Dictionary<string, VariableDataType> _dataTypes = new Dictionary<string, VariableDataType>(StringComparer.OrdinalIgnoreCase);

        private ActionConditionEvaluator(ParseTreeNode condition, string variableDataTypes)
        {
            _condition = condition;
            foreach (var pair in ActionConditionExpression.ToVariableDataTypeEnumerable(variableDataTypes))
            {
                _dataTypes[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Reads the condition text; the variable data types ("(Name:Decimal),...") say which variables
        /// are numbers.
        /// </summary>
        /// <exception cref="FormatException">The text is not a condition of the language, or calls a function it does not have.</exception>
        public static ActionConditionEvaluator Parse(string expression, string variableDataTypes)
        {
            // The WHERE prefix makes the text parse as the grammar's filter clause; the last child
            // of the root is then the condition itself.
            ParseTree tree = new Parser(_language).Parse("WHERE " + expression);
            if (tree.Root == null)
            {
                // Only the first parser message is reported; it is empty when the parser gave
                // none.
                string error = tree.ParserMessages.Count > 0 ? tree.ParserMessages[0].Message : string.Empty;
                throw new FormatException(string.Format("The condition \"{0}\" cannot be read: {1}", expression, error));
            }

            ParseTreeNode condition = tree.Root.ChildNodes.Last();
            // Walks the whole tree, including nested calls, so a name such as Foo(x) inside Iif is
            // rejected as well.
            CheckFunctions(condition);
            return new ActionConditionEvaluator(condition, variableDataTypes);
        }

        /// <summary>
        /// Whether the condition holds over the variables.
        /// </summary>
        public bool IsTrue(VariableDictionary variables)
        {
            // A condition that yields no boolean still counts: "true" or a nonzero number is true,
            // while null or other text is false.
            return ToBoolean(Evaluate(_condition, variables));
        }

        private static void CheckFunctions(ParseTreeNode node)
        {
            // The first child of a function node is its name token.
            if (node.Term.Name == GrammarBase.FunctionTerm && !_functions.Contains(node.ChildNodes[0].Token.Text, StringComparer.OrdinalIgnoreCase))
            {
                throw new FormatException(string.Format("The condition function \"{0}\" is not known.", node.ChildNodes[0].Token.Text));
            }

            foreach (ParseTreeNode child in node.ChildNodes)
            {
                CheckFunctions(child);
            }
        }

        private object Evaluate(ParseTreeNode node, VariableDictionary variables)
        {
            if (node.Token != null)
            {
                return TokenValue(node.Token, variables);
            }

            ParseTreeNodeList children = node.ChildNodes;
            switch (node.Term.Name)
            {
                case "or":
                    // One child is a pass-through level of the grammar; otherwise children[1] is
                    // the operator. The || and && short-circuit, so the right side is not
                    // evaluated once the left side decides.
                    return children.Count == 1 ? Evaluate(children[0], variables) : ToBoolean(Evaluate(children[0], variables)) || ToBoolean(Evaluate(children[2], variables));
                case "and":
                    return children.Count == 1 ? Evaluate(children[0], variables) : ToBoolean(Evaluate(children[0], variables)) && ToBoolean(Evaluate(children[2], variables));
                case "not":
                    // In the Not form the keyword is child 0 and the operand is child 1.
                    return children.Count == 1 ? Evaluate(children[0], variables) : !ToBoolean(Evaluate(children[1], variables));
                case "predicate":
                    return children.Count == 1 ? Evaluate(children[0], variables) : EvaluatePredicate(children, variables);
                case GrammarBase.FunctionTerm:
                    // All arguments are evaluated before the call, so Iif evaluates both of its
                    // branches.
                    return CallFunction(children[0].Token.Text, children[1].ChildNodes.Select(child => Evaluate(child, variables)).ToList());
                default:
                    // The condition, parentheses and operands hold one node.
                    return Evaluate(children[0], variables);
            }
        }

        private bool EvaluatePredicate(ParseTreeNodeList children, VariableDictionary variables)
        {
            // Children are the operand, then a comparison node, an IS keyword, or an optional-Not
            // node followed by IN, LIKE or Between.
            object value = Evaluate(children[0], variables);
            string second = children[1].Term.Name;
            if (second == "comparison")
            {
                return IsComparisonTrue(children[1].ChildNodes[0].Token.Text, value, Evaluate(children[2], variables));
            }

            // Is Null has three children and Is Not Null has four, so the count says which form
            // was written.
            if (second == "IS")
            {
                // Operand Is Null, Operand Is Not Null
                return (value == null) == (children.Count == 3);
            }

            bool not = children[1].ChildNodes.Count > 0;
            ParseTreeNode third = children[2];
            bool result;
            switch (third.Term.Name)
            {
                case "IN":
                    // Uses Compare, so a null item matches a null value. For example, 5 In (5, 6)
                    // is true because both literals are decimals.
                    result = children[3].ChildNodes[0].ChildNodes.Any(item => Compare(value, Evaluate(item, variables)) == 0);
                    break;
                case "LIKE":
                    // The pattern text is invariant and the value text is current-culture. A null
                    // value never matches, so Not Like is true for it.
                    result = value != null && LikePattern(Convert.ToString(Evaluate(children[3], variables), CultureInfo.InvariantCulture)).IsMatch(Convert.ToString(value, CultureInfo.CurrentCulture));
                    break;
                // A null value, or a null bound, makes Compare return null, so the value is not
                // between the bounds.
                default:
                    // Between(low, high)
                    result = Compare(value, Evaluate(third.ChildNodes[1], variables)) >= 0 && Compare(value, Evaluate(third.ChildNodes[2], variables)) <= 0;
                    break;
            }

            return result != not;
        }

        private static bool IsComparisonTrue(string comparison, object left, object right)
        {
            // With X unset, [%X%] < 5 gets a null order and is false, while [%X%] <> 5 is true
            // because a null order is not equal to 0.
            int? order = Compare(left, right);
            switch (comparison)
            {
                case "=":
                case "==":
                    return order == 0;
                case "<>":
                case "!=":
                    return order != 0;
                case "<":
                    return order < 0;
                case ">":
                    return order > 0;
                case "<=":
                    return order <= 0;
                default:
                    // Only >= reaches this branch among the operators the grammar reads.
                    return order >= 0;
            }
        }

        /// <summary>
        /// The order of two values; null when one of them is null (and the other is not).
        /// </summary>
        private static int? Compare(object left, object right)
        {
            if (left == null || right == null)
            {
                return left == null && right == null ? 0 : (int?)null;
            }

            // Compares as dates only if the other side also reads as a date in the current
            // culture; otherwise it falls through to the number, bool and text cases.
            if (left is DateTime || right is DateTime)
            {
                DateTime leftDate, rightDate;
                if (TryGetDate(left, out leftDate) && TryGetDate(right, out rightDate))
                {
                    return leftDate.CompareTo(rightDate);
                }
            }

            decimal leftNumber, rightNumber;
            // Compares as numbers only when one side is already a decimal, such as a number
            // literal, a Decimal-typed variable or a Len result. "10" against 9 gives 10 > 9, but
            // the two strings "10" and "9" compare as text with "10" < "9".
            if ((left is decimal || right is decimal) && TryGetNumber(left, out leftNumber) && TryGetNumber(right, out rightNumber))
            {
                return leftNumber.CompareTo(rightNumber);
            }

            if (left is bool || right is bool)
            {
                return ToBoolean(left).CompareTo(ToBoolean(right));
            }

            // Math.Sign reduces the ordinal difference to -1, 0 or 1.
            return Math.Sign(string.CompareOrdinal(Convert.ToString(left, CultureInfo.CurrentCulture), Convert.ToString(right, CultureInfo.CurrentCulture)));
        }

        private static object CallFunction(string name, IList<object> arguments)
        {
            // Gives null for a missing or null argument, so callers can tell "no text" apart from
            // empty text.
            Func<int, string> text = index => index < arguments.Count && arguments[index] != null ? Convert.ToString(arguments[index], CultureInfo.CurrentCulture) : null;
            switch (name.ToUpperInvariant())
            {
                case "ISNULLOREMPTY":
                    return string.IsNullOrEmpty(text(0));
                case "ISNULL":
                    // With two arguments this returns the first non-null one; with one argument it
                    // tests that argument for null.
                    return arguments.Count > 1 ? arguments[0] ?? arguments[1] : arguments[0] == null;
                case "CONTAINS":
                    // A null second argument acts as empty text, so Contains(x, null) is true
                    // whenever x is not null.
                    return text(0) != null && text(0).IndexOf(text(1) ?? string.Empty, StringComparison.Ordinal) >= 0;
                case "STARTSWITH":
                    return text(0) != null && text(0).StartsWith(text(1) ?? string.Empty, StringComparison.Ordinal);
                case "ENDSWITH":
                    return text(0) != null && text(0).EndsWith(text(1) ?? string.Empty, StringComparison.Ordinal);
                case "UPPER":
                    return text(0) == null ? null : text(0).ToUpper(CultureInfo.CurrentCulture);
                case "LOWER":
                    return text(0) == null ? null : text(0).ToLower(CultureInfo.CurrentCulture);
                case "TRIM":
                    return text(0) == null ? null : text(0).Trim();
                case "LEN":
                    // Returned as a decimal so it compares numerically with number literals.
                    return text(0) == null ? null : (object)(decimal)text(0).Length;
                case "SUBSTRING":
                    {
                        string value = text(0) ?? string.Empty;
                        // The start and length are clamped into the text. Substring("abc", 5, 2)
                        // gives start 3 and length 0, so "", and Substring("abc", -1) gives start
                        // 0, so "abc".
                        int start = Math.Min(value.Length, Math.Max(0, Convert.ToInt32(arguments[1], CultureInfo.InvariantCulture)));
                        int length = arguments.Count > 2 ? Math.Min(value.Length - start, Math.Max(0, Convert.ToInt32(arguments[2], CultureInfo.InvariantCulture))) : value.Length - start;
                        return value.Substring(start, length);
                    }
                case "CONCAT":
                    // Null arguments add nothing to the result.
                    return string.Concat(arguments.Select((argument, index) => text(index)));
                // CheckFunctions limits names to the list, so only Iif reaches here.
                default:
                    // Iif(condition, value if true, value if false)
                    return ToBoolean(arguments[0]) ? arguments[1] : arguments[2];
            }
        }

        private object TokenValue(Token token, VariableDictionary variables)
        {
            switch (token.Terminal.Name)
            {
                case GrammarBase.NameTerm:
                    {
                        // "[%Name%]" loses its brackets and then its enclosing percent signs, so
                        // it is looked up as Name.
                        string name = StringUtility.RemoveEnclosingChars(token.Text.TrimStart('[').TrimEnd(']'), '%');
                        object value = variables[name];
                        VariableDataType dataType;
                        decimal number;
                        // A Decimal-typed variable becomes a number only if its value reads as
                        // one; otherwise the raw value is kept and compares as text.
                        if (_dataTypes.TryGetValue(name, out dataType) && dataType == VariableDataType.Decimal && TryGetNumber(value, out number))
                        {
                            return number;
                        }

                        return value;
                    }
                case GrammarBase.StringTerm:
                    return token.ValueString;
                case GrammarBase.NumberTerm:
                    return Convert.ToDecimal(token.Value, CultureInfo.InvariantCulture);
                case GrammarBase.DateTerm:
                    // Date literals are read invariantly, whatever the current culture.
                    return DateTime.Parse(token.ValueString, CultureInfo.InvariantCulture);
                case "TRUE":
                    return true;
                case "FALSE":
                    return false;
                case "NULL":
                    return null;
                default:
                    // Any other terminal fails at evaluation, not at parse time.
                    throw new NotSupportedException(string.Format("The condition value \"{0}\" is not supported.", token.Text));
            }
        }

        private static bool TryGetNumber(object value, out decimal number)
        {
            // Numeric convertibles convert directly. Strings, bools, dates and chars are left out
            // so they go through the culture parse below, where true does not become 1.
            if (value is IConvertible && !(value is string) && !(value is bool) && !(value is DateTime) && !(value is char))
            {
                number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                return true;
            }

            return decimal.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), NumberStyles.Number, CultureInfo.CurrentCulture, out number);
        }

        private static bool TryGetDate(object value, out DateTime date)
        {
            if (value is DateTime)
            {
                date = (DateTime)value;
                return true;
            }

            return DateTime.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
        }

        private static bool ToBoolean(object value)
        {
            if (value is bool)
            {
                return (bool)value;
            }

            bool flag;
            decimal number;
            string text = value == null ? null : Convert.ToString(value, CultureInfo.CurrentCulture);
            // Text "True" or "false" is read first, then any nonzero number counts as true; other
            // text is false.
            return bool.TryParse(text, out flag) ? flag : TryGetNumber(value, out number) && number != 0;
        }

        /// <summary>
        /// A Like pattern: % stands for any text, _ for one character.
        /// </summary>
        private static Regex LikePattern(string pattern)
        {
            // The escaping makes regex characters in the pattern literal, while % and _ survive it
            // and are replaced afterwards. "a_c%" becomes ^a.c.*$, and Singleline lets % match
            // line breaks.
            string regex = Regex.Escape(pattern ?? string.Empty).Replace("%", ".*").Replace("_", ".");
            return new Regex("^" + regex + "$", RegexOptions.Singleline);
        }
    }
}
