// Stand-in for DevExpress WPF: DevExpress.Data.Filtering, the criteria tree the filter editor builds, with its text form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// A node of a filter criteria tree. The text form (<see cref="LegacyToString"/>) reads back with
    /// <see cref="Parse"/>; two criteria are equal when their text forms are.
    /// </summary>
    public abstract class CriteriaOperator
    {
        /// <summary>Parses criteria text such as <c>[Qty] &gt; 5 And StartsWith([Name], 'A')</c>; empty text gives null.</summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            return new CriteriaParser(criteria, parameters).ParseAll();
        }

        /// <summary>Like <see cref="Parse"/>, but text that does not parse gives null instead of an exception.</summary>
        public static CriteriaOperator TryParse(string criteria, params object[] parameters)
        {
            try
            {
                return Parse(criteria, parameters);
            }
            catch (CriteriaParserException)
            {
                return null;
            }
        }

        /// <summary>A deep copy of <paramref name="criteria"/>; null stays null.</summary>
        public static CriteriaOperator Clone(CriteriaOperator criteria)
        {
            return ReferenceEquals(criteria, null) ? null : criteria.CloneCommon();
        }

        protected abstract CriteriaOperator CloneCommon();

        /// <summary>The text form of the criteria, readable by <see cref="Parse"/>.</summary>
        public string LegacyToString()
        {
            var text = new StringBuilder();
            Write(text);
            return text.ToString();
        }

        public override string ToString()
        {
            return LegacyToString();
        }

        public override bool Equals(object obj)
        {
            var other = obj as CriteriaOperator;
            return !ReferenceEquals(other, null) && other.GetType() == GetType() && other.LegacyToString() == LegacyToString();
        }

        public override int GetHashCode()
        {
            return LegacyToString().GetHashCode();
        }

        internal abstract void Write(StringBuilder text);

        /// <summary>How tightly the operator binds in the text form: Or 1, And 2, Not 3, comparisons 4, + - 5, * / % 6, unary minus 7, operands 8.</summary>
        internal virtual int Precedence
        {
            get { return 8; }
        }

        /// <summary>Writes an operand, in parentheses when it binds less tightly than <paramref name="precedence"/>.</summary>
        internal static void WriteOperand(StringBuilder text, CriteriaOperator operand, int precedence)
        {
            if (ReferenceEquals(operand, null))
                text.Append("?");
            else if (operand.Precedence >= precedence)
                operand.Write(text);
            else
            {
                text.Append('(');
                operand.Write(text);
                text.Append(')');
            }
        }

        internal static void WriteList(StringBuilder text, IEnumerable<CriteriaOperator> operands)
        {
            text.Append('(');
            bool first = true;
            foreach (var operand in operands)
            {
                if (!first)
                    text.Append(", ");
                first = false;
                WriteOperand(text, operand, 0);
            }
            text.Append(')');
        }

        internal static List<CriteriaOperator> CloneList(IEnumerable<CriteriaOperator> operands)
        {
            return operands.Select(Clone).ToList();
        }
    }

    /// <summary>The operation of one filter clause.</summary>
    public enum ClauseType
    {
        Equals,
        DoesNotEqual,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual,
        Between,
        NotBetween,
        Contains,
        DoesNotContain,
        BeginsWith,
        EndsWith,
        Like,
        NotLike,
        IsNull,
        IsNotNull,
        AnyOf,
        NoneOf,
        IsNullOrEmpty,
        IsNotNullOrEmpty
    }

    /// <summary>How typed text matches an item: the item text starts with, contains, equals or is like it.</summary>
    public enum FilterCondition
    {
        Default,
        Contains,
        StartsWith,
        Like,
        Equals
    }

    /// <summary>A column (or variable) of the filtered data, written <c>[Name]</c>.</summary>
    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty()
        {
        }

        public OperandProperty(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; set; }

        protected override CriteriaOperator CloneCommon()
        {
            return new OperandProperty(PropertyName);
        }

        internal override void Write(StringBuilder text)
        {
            text.Append('[').Append(PropertyName).Append(']');
        }
    }

    /// <summary>A value in the criteria; a null value is written as the placeholder <c>?</c>.</summary>
    public class OperandValue : CriteriaOperator
    {
        public OperandValue()
        {
        }

        public OperandValue(object value)
        {
            Value = value;
        }

        public virtual object Value { get; set; }

        protected override CriteriaOperator CloneCommon()
        {
            return new OperandValue(Value);
        }

        internal override void Write(StringBuilder text)
        {
            object value = Value;
            if (value == null)
                text.Append('?');
            else if (value is string || value is char || value is Guid)
                text.Append('\'').Append(value.ToString().Replace("'", "''")).Append('\'');
            else if (value is bool)
                text.Append((bool)value ? "True" : "False");
            else if (value is DateTime)
                text.Append('#').Append(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture).TrimEnd('.')).Append('#');
            else if (value is TimeSpan)
                text.Append("#").Append(((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture)).Append('#');
            else if (value is decimal)
                text.Append(((decimal)value).ToString(CultureInfo.InvariantCulture)).Append('m');
            else if (value is double)
            {
                string number = ((double)value).ToString("R", CultureInfo.InvariantCulture);
                text.Append(number).Append(number.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? ".0" : string.Empty);
            }
            else if (value is float)
                text.Append(((float)value).ToString("R", CultureInfo.InvariantCulture)).Append('f');
            else if (value is long)
                text.Append(((long)value).ToString(CultureInfo.InvariantCulture)).Append('L');
            else if (value is IFormattable)
                text.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            else
                text.Append('\'').Append(value.ToString().Replace("'", "''")).Append('\'');
        }
    }

    /// <summary>A value fixed in the criteria text (as opposed to a value an editor fills in).</summary>
    public class ConstantValue : OperandValue
    {
        public ConstantValue()
        {
        }

        public ConstantValue(object value)
            : base(value)
        {
        }

        protected override CriteriaOperator CloneCommon()
        {
            return new ConstantValue(Value);
        }
    }

    public enum BinaryOperatorType
    {
        Equal,
        NotEqual,
        Greater,
        Less,
        LessOrEqual,
        GreaterOrEqual,
        Like,
        BitwiseAnd,
        BitwiseOr,
        BitwiseXor,
        Divide,
        Modulo,
        Multiply,
        Plus,
        Minus
    }

    /// <summary>A comparison or arithmetic between two operands.</summary>
    public class BinaryOperator : CriteriaOperator
    {
        internal static readonly Dictionary<BinaryOperatorType, string> Symbols = new Dictionary<BinaryOperatorType, string>
        {
            { BinaryOperatorType.Equal, "=" }, { BinaryOperatorType.NotEqual, "<>" }, { BinaryOperatorType.Greater, ">" },
            { BinaryOperatorType.Less, "<" }, { BinaryOperatorType.LessOrEqual, "<=" }, { BinaryOperatorType.GreaterOrEqual, ">=" },
            { BinaryOperatorType.Like, "Like" }, { BinaryOperatorType.BitwiseAnd, "&" }, { BinaryOperatorType.BitwiseOr, "|" },
            { BinaryOperatorType.BitwiseXor, "^" }, { BinaryOperatorType.Divide, "/" }, { BinaryOperatorType.Modulo, "%" },
            { BinaryOperatorType.Multiply, "*" }, { BinaryOperatorType.Plus, "+" }, { BinaryOperatorType.Minus, "-" }
        };

        public BinaryOperator()
        {
        }

        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType type)
        {
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
            OperatorType = type;
        }

        public CriteriaOperator LeftOperand { get; set; }

        public CriteriaOperator RightOperand { get; set; }

        public BinaryOperatorType OperatorType { get; set; }

        protected override CriteriaOperator CloneCommon()
        {
            return new BinaryOperator(Clone(LeftOperand), Clone(RightOperand), OperatorType);
        }

        internal override int Precedence
        {
            get
            {
                return OperatorType <= BinaryOperatorType.Like ? 4
                    : OperatorType == BinaryOperatorType.Plus || OperatorType == BinaryOperatorType.Minus ? 5 : 6;
            }
        }

        internal override void Write(StringBuilder text)
        {
            int precedence = Precedence;
            WriteOperand(text, LeftOperand, precedence == 4 ? 5 : precedence);
            text.Append(' ').Append(Symbols[OperatorType]).Append(' ');
            WriteOperand(text, RightOperand, precedence == 4 ? 5 : precedence + 1);
        }
    }

    public enum UnaryOperatorType
    {
        BitwiseNot,
        Plus,
        Minus,
        Not,
        IsNull
    }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator()
        {
        }

        public UnaryOperator(UnaryOperatorType operatorType, CriteriaOperator operand)
        {
            OperatorType = operatorType;
            Operand = operand;
        }

        public CriteriaOperator Operand { get; set; }

        public UnaryOperatorType OperatorType { get; set; }

        protected override CriteriaOperator CloneCommon()
        {
            return new UnaryOperator(OperatorType, Clone(Operand));
        }

        internal override int Precedence
        {
            get { return OperatorType == UnaryOperatorType.Not ? 3 : OperatorType == UnaryOperatorType.IsNull ? 4 : 7; }
        }

        internal override void Write(StringBuilder text)
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.IsNull:
                    WriteOperand(text, Operand, 5);
                    text.Append(" Is Null");
                    return;
                case UnaryOperatorType.Not:
                    text.Append("Not ");
                    WriteOperand(text, Operand, 3);
                    return;
                case UnaryOperatorType.Minus:
                    text.Append('-');
                    break;
                case UnaryOperatorType.Plus:
                    text.Append('+');
                    break;
                default:
                    text.Append('~');
                    break;
            }
            WriteOperand(text, Operand, 7);
        }
    }

    public enum GroupOperatorType
    {
        And,
        Or
    }

    /// <summary>Operands joined by And or Or. An empty group is written as empty text; a group of one as that operand.</summary>
    public class GroupOperator : CriteriaOperator
    {
        private readonly List<CriteriaOperator> _operands = new List<CriteriaOperator>();

        public GroupOperator()
        {
        }

        public GroupOperator(params CriteriaOperator[] operands)
            : this(GroupOperatorType.And, operands)
        {
        }

        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
            : this(type, (IEnumerable<CriteriaOperator>)operands)
        {
        }

        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            if (operands != null)
                _operands.AddRange(operands);
        }

        public GroupOperatorType OperatorType { get; set; }

        public List<CriteriaOperator> Operands
        {
            get { return _operands; }
        }

        protected override CriteriaOperator CloneCommon()
        {
            return new GroupOperator(OperatorType, CloneList(_operands));
        }

        internal override int Precedence
        {
            get
            {
                int count = _operands.Count(o => !ReferenceEquals(o, null));
                return count == 1 ? _operands.First(o => !ReferenceEquals(o, null)).Precedence : OperatorType == GroupOperatorType.And ? 2 : 1;
            }
        }

        internal override void Write(StringBuilder text)
        {
            var written = _operands.Where(o => !ReferenceEquals(o, null)).ToList();
            if (written.Count == 1)
            {
                written[0].Write(text);
                return;
            }
            for (int i = 0; i < written.Count; i++)
            {
                if (i > 0)
                    text.Append(OperatorType == GroupOperatorType.And ? " And " : " Or ");
                WriteOperand(text, written[i], OperatorType == GroupOperatorType.And ? 3 : 2);
            }
        }
    }

    /// <summary><c>[A] In (1, 2, 3)</c>.</summary>
    public class InOperator : CriteriaOperator
    {
        private readonly List<CriteriaOperator> _operands = new List<CriteriaOperator>();

        public InOperator()
        {
        }

        public InOperator(CriteriaOperator leftOperand, IEnumerable<CriteriaOperator> operands)
        {
            LeftOperand = leftOperand;
            _operands.AddRange(operands);
        }

        public CriteriaOperator LeftOperand { get; set; }

        public List<CriteriaOperator> Operands
        {
            get { return _operands; }
        }

        internal override int Precedence
        {
            get { return 4; }
        }

        protected override CriteriaOperator CloneCommon()
        {
            return new InOperator(Clone(LeftOperand), CloneList(_operands));
        }

        internal override void Write(StringBuilder text)
        {
            WriteOperand(text, LeftOperand, 5);
            text.Append(" In ");
            WriteList(text, _operands);
        }
    }

    /// <summary><c>[A] Between(1, 9)</c>, both ends included.</summary>
    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator()
        {
        }

        public BetweenOperator(CriteriaOperator testExpression, CriteriaOperator beginExpression, CriteriaOperator endExpression)
        {
            TestExpression = testExpression;
            BeginExpression = beginExpression;
            EndExpression = endExpression;
        }

        public CriteriaOperator TestExpression { get; set; }

        public CriteriaOperator BeginExpression { get; set; }

        public CriteriaOperator EndExpression { get; set; }

        internal override int Precedence
        {
            get { return 4; }
        }

        protected override CriteriaOperator CloneCommon()
        {
            return new BetweenOperator(Clone(TestExpression), Clone(BeginExpression), Clone(EndExpression));
        }

        internal override void Write(StringBuilder text)
        {
            WriteOperand(text, TestExpression, 5);
            text.Append(" Between");
            WriteList(text, new[] { BeginExpression, EndExpression });
        }
    }

    /// <summary>
    /// Only a few functions are listed here, unlike DevExpress, which also defines many date, math
    /// and string functions. When this stub parses any other name followed by a parenthesized list,
    /// it yields a Custom function whose first operand is that name.
    /// </summary>
    public enum FunctionOperatorType
    {
        Custom,
        IsNullOrEmpty,
        Contains,
        StartsWith,
        EndsWith,
        Upper,
        Lower,
        Len,
        Trim,
        Substring,
        Concat,
        Iif,
        IsNull
    }

    /// <summary>A function call such as <c>StartsWith([Name], 'A')</c>.</summary>
    public class FunctionOperator : CriteriaOperator
    {
        private readonly List<CriteriaOperator> _operands = new List<CriteriaOperator>();

        public FunctionOperator()
        {
        }

        public FunctionOperator(FunctionOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            _operands.AddRange(operands);
        }

        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands)
            : this(type, (IEnumerable<CriteriaOperator>)operands)
        {
        }

        public FunctionOperatorType OperatorType { get; set; }

        public List<CriteriaOperator> Operands
        {
            get { return _operands; }
        }

        protected override CriteriaOperator CloneCommon()
        {
            return new FunctionOperator(OperatorType, CloneList(_operands));
        }

        internal override void Write(StringBuilder text)
        {
            var operands = _operands.AsEnumerable();
            if (OperatorType == FunctionOperatorType.Custom && _operands.Count > 0 && _operands[0] is OperandValue)
            {
                text.Append(((OperandValue)_operands[0]).Value);
                operands = operands.Skip(1);
            }
            else
                text.Append(OperatorType);
            WriteList(text, operands);
        }
    }

    /// <summary>Criteria text that does not parse.</summary>
    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message)
            : base(message)
        {
        }
    }

    /// <summary>Reads the text form written by <see cref="CriteriaOperator.LegacyToString"/>.</summary>
    internal class CriteriaParser
    {
        private readonly string _text;
        private readonly Queue<object> _parameters;
        private int _pos;

        public CriteriaParser(string text, object[] parameters)
        {
            _text = text ?? string.Empty;
            _parameters = new Queue<object>(parameters ?? new object[0]);
        }

        public CriteriaOperator ParseAll()
        {
            SkipSpaces();
            if (_pos >= _text.Length)
                return null;
            var result = ParseOr();
            SkipSpaces();
            if (_pos < _text.Length)
                throw Error("unexpected text");
            return result;
        }

        private CriteriaOperator ParseOr()
        {
            return ParseGroup(GroupOperatorType.Or, "Or", "||", ParseAnd);
        }

        private CriteriaOperator ParseAnd()
        {
            return ParseGroup(GroupOperatorType.And, "And", "&&", ParseNot);
        }

        private CriteriaOperator ParseGroup(GroupOperatorType type, string word, string symbol, Func<CriteriaOperator> next)
        {
            var operands = new List<CriteriaOperator> { next() };
            while (TakeWord(word) || Take(symbol))
                operands.Add(next());
            return operands.Count == 1 ? operands[0] : new GroupOperator(type, operands);
        }

        private CriteriaOperator ParseNot()
        {
            if (TakeWord("Not") || Take("!"))
                return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseComparison();
        }

        private CriteriaOperator ParseComparison()
        {
            var left = ParseAdditive();
            if (TakeWord("Is"))
            {
                bool not = TakeWord("Not");
                if (!TakeWord("Null"))
                    throw Error("Null expected");
                var isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : (CriteriaOperator)isNull;
            }
            int mark = _pos;
            bool negated = TakeWord("Not");
            if (TakeWord("In"))
            {
                var @in = new InOperator(left, ParseList());
                return negated ? new UnaryOperator(UnaryOperatorType.Not, @in) : (CriteriaOperator)@in;
            }
            if (TakeWord("Between"))
            {
                var ends = ParseList();
                if (ends.Count != 2)
                    throw Error("Between takes two values");
                var between = new BetweenOperator(left, ends[0], ends[1]);
                return negated ? new UnaryOperator(UnaryOperatorType.Not, between) : (CriteriaOperator)between;
            }
            if (TakeWord("Like"))
            {
                var like = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.Like);
                return negated ? new UnaryOperator(UnaryOperatorType.Not, like) : (CriteriaOperator)like;
            }
            _pos = mark;
            foreach (var symbol in new[] { "<>", "!=", "<=", ">=", "==", "=", "<", ">" })
            {
                if (Take(symbol))
                {
                    BinaryOperatorType type = symbol == "<>" || symbol == "!=" ? BinaryOperatorType.NotEqual
                        : symbol == "==" ? BinaryOperatorType.Equal
                        : BinaryOperator.Symbols.First(s => s.Value == symbol).Key;
                    return new BinaryOperator(left, ParseAdditive(), type);
                }
            }
            return left;
        }

        private CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (true)
            {
                if (Take("+"))
                    left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                else if (Take("-"))
                    left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                else
                    return left;
            }
        }

        private CriteriaOperator ParseMultiplicative()
        {
            var left = ParseUnary();
            while (true)
            {
                if (Take("*"))
                    left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (Take("/"))
                    left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (Take("%"))
                    left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else
                    return left;
            }
        }

        private CriteriaOperator ParseUnary()
        {
            SkipSpaces();
            if (_pos < _text.Length && _text[_pos] == '-' && !(_pos + 1 < _text.Length && char.IsDigit(_text[_pos + 1])))
            {
                _pos++;
                return new UnaryOperator(UnaryOperatorType.Minus, ParseUnary());
            }
            return ParsePrimary();
        }

        private CriteriaOperator ParsePrimary()
        {
            SkipSpaces();
            if (_pos >= _text.Length)
                throw Error("operand expected");
            char c = _text[_pos];
            if (c == '(')
            {
                _pos++;
                var inner = ParseOr();
                Expect(")");
                return inner;
            }
            if (c == '[')
            {
                int end = _text.IndexOf(']', _pos);
                if (end < 0)
                    throw Error("] expected");
                var property = new OperandProperty(_text.Substring(_pos + 1, end - _pos - 1));
                _pos = end + 1;
                return property;
            }
            if (c == '\'')
                return new OperandValue(ReadQuoted());
            if (c == '#')
            {
                int end = _text.IndexOf('#', _pos + 1);
                if (end < 0)
                    throw Error("# expected");
                string date = _text.Substring(_pos + 1, end - _pos - 1);
                _pos = end + 1;
                DateTime dateTime;
                if (DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                    return new OperandValue(dateTime);
                return new OperandValue(TimeSpan.Parse(date, CultureInfo.InvariantCulture));
            }
            if (c == '?')
            {
                _pos++;
                return new OperandValue(_parameters.Count > 0 ? _parameters.Dequeue() : null);
            }
            if (char.IsDigit(c) || c == '-' || c == '.')
                return new OperandValue(ReadNumber());
            if (char.IsLetter(c) || c == '_')
            {
                int start = _pos;
                while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_' || _text[_pos] == '.'))
                    _pos++;
                string name = _text.Substring(start, _pos - start);
                if (name.Equals("True", StringComparison.OrdinalIgnoreCase))
                    return new OperandValue(true);
                if (name.Equals("False", StringComparison.OrdinalIgnoreCase))
                    return new OperandValue(false);
                if (name.Equals("Null", StringComparison.OrdinalIgnoreCase))
                    return new OperandValue(null);
                SkipSpaces();
                if (_pos < _text.Length && _text[_pos] == '(')
                {
                    FunctionOperatorType type;
                    var arguments = ParseList();
                    if (Enum.TryParse(name, true, out type) && type != FunctionOperatorType.Custom)
                        return new FunctionOperator(type, arguments);
                    arguments.Insert(0, new OperandValue(name));
                    return new FunctionOperator(FunctionOperatorType.Custom, arguments);
                }
                return new OperandProperty(name);
            }
            throw Error("unexpected '" + c + "'");
        }

        private List<CriteriaOperator> ParseList()
        {
            Expect("(");
            var list = new List<CriteriaOperator>();
            SkipSpaces();
            if (Take(")"))
                return list;
            do
            {
                list.Add(ParseOr());
            }
            while (Take(","));
            Expect(")");
            return list;
        }

        private string ReadQuoted()
        {
            var value = new StringBuilder();
            _pos++;
            while (true)
            {
                if (_pos >= _text.Length)
                    throw Error("' expected");
                char c = _text[_pos++];
                if (c == '\'')
                {
                    if (_pos < _text.Length && _text[_pos] == '\'')
                    {
                        value.Append('\'');
                        _pos++;
                        continue;
                    }
                    return value.ToString();
                }
                value.Append(c);
            }
        }

        private object ReadNumber()
        {
            int start = _pos;
            if (_text[_pos] == '-')
                _pos++;
            while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.' || _text[_pos] == 'E' || _text[_pos] == 'e'
                || ((_text[_pos] == '-' || _text[_pos] == '+') && (_text[_pos - 1] == 'E' || _text[_pos - 1] == 'e'))))
                _pos++;
            string number = _text.Substring(start, _pos - start);
            char suffix = _pos < _text.Length ? char.ToLowerInvariant(_text[_pos]) : '\0';
            var invariant = CultureInfo.InvariantCulture;
            switch (suffix)
            {
                case 'm':
                    _pos++;
                    return decimal.Parse(number, NumberStyles.Float, invariant);
                case 'f':
                    _pos++;
                    return float.Parse(number, NumberStyles.Float, invariant);
                case 'd':
                    _pos++;
                    return double.Parse(number, NumberStyles.Float, invariant);
                case 'l':
                    _pos++;
                    return long.Parse(number, invariant);
            }
            int integer;
            if (int.TryParse(number, NumberStyles.Integer, invariant, out integer))
                return integer;
            long big;
            if (long.TryParse(number, NumberStyles.Integer, invariant, out big))
                return big;
            double real;
            if (double.TryParse(number, NumberStyles.Float, invariant, out real))
                return real;
            throw Error("bad number '" + number + "'");
        }

        private void SkipSpaces()
        {
            while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
                _pos++;
        }

        private bool Take(string symbol)
        {
            SkipSpaces();
            if (string.CompareOrdinal(_text, _pos, symbol, 0, symbol.Length) != 0)
                return false;
            _pos += symbol.Length;
            return true;
        }

        private bool TakeWord(string word)
        {
            SkipSpaces();
            int end = _pos + word.Length;
            if (end > _text.Length || string.Compare(_text, _pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0
                || (end < _text.Length && (char.IsLetterOrDigit(_text[end]) || _text[end] == '_')))
                return false;
            _pos = end;
            return true;
        }

        private void Expect(string symbol)
        {
            if (!Take(symbol))
                throw Error("'" + symbol + "' expected");
        }

        private CriteriaParserException Error(string message)
        {
            return new CriteriaParserException(message + " at " + _pos + " in: " + _text);
        }
    }
}
