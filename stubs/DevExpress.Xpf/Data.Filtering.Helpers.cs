// Stand-in for DevExpress WPF: DevExpress.Data.Filtering.Helpers, the clause/group node model of the filter editor and its translation to criteria.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Data.Filtering.Helpers
{
    public enum GroupType
    {
        And,
        Or,
        NotAnd,
        NotOr
    }

    /// <summary>A node of the filter editor's tree: a group or a clause.</summary>
    public interface INode
    {
    }

    public interface IGroupNode : INode
    {
        GroupType NodeType { get; }

        IList<INode> SubNodes { get; }
    }

    public interface IClauseNode : INode
    {
        ClauseType Operation { get; }

        OperandProperty FirstOperand { get; }

        IList<CriteriaOperator> AdditionalOperands { get; }
    }

    /// <summary>Turns a filter editor node tree into criteria. Empty groups drop out and a group of one gives its only operand.</summary>
    public class NodeToCriteriaProcessor
    {
        public CriteriaOperator Process(INode node)
        {
            var group = node as IGroupNode;
            if (group != null)
                return (CriteriaOperator)Visit(group);
            var clause = node as IClauseNode;
            return clause == null ? null : (CriteriaOperator)Visit(clause.Operation, clause.FirstOperand, clause.AdditionalOperands);
        }

        public virtual object Visit(IGroupNode ign)
        {
            var operands = ign.SubNodes.Select(Process).Where(o => !ReferenceEquals(o, null)).ToList();
            bool isAnd = ign.NodeType == GroupType.And || ign.NodeType == GroupType.NotAnd;
            CriteriaOperator result = operands.Count == 0 ? null
                : operands.Count == 1 ? operands[0]
                : new GroupOperator(isAnd ? GroupOperatorType.And : GroupOperatorType.Or, operands);
            if (!ReferenceEquals(result, null) && (ign.NodeType == GroupType.NotAnd || ign.NodeType == GroupType.NotOr))
                result = new UnaryOperator(UnaryOperatorType.Not, result);
            return result;
        }

        public virtual object Visit(ClauseType clauseType, CriteriaOperator firstOperand, IList<CriteriaOperator> additionalOperands)
        {
            CriteriaOperator second = additionalOperands.Count > 0 ? additionalOperands[0] : new OperandValue();
            CriteriaOperator third = additionalOperands.Count > 1 ? additionalOperands[1] : new OperandValue();
            switch (clauseType)
            {
                case ClauseType.Equals:
                    return new BinaryOperator(firstOperand, second, BinaryOperatorType.Equal);
                case ClauseType.DoesNotEqual:
                    return new BinaryOperator(firstOperand, second, BinaryOperatorType.NotEqual);
                case ClauseType.Greater:
                    return new BinaryOperator(firstOperand, second, BinaryOperatorType.Greater);
                case ClauseType.GreaterOrEqual:
                    return new BinaryOperator(firstOperand, second, BinaryOperatorType.GreaterOrEqual);
                case ClauseType.Less:
                    return new BinaryOperator(firstOperand, second, BinaryOperatorType.Less);
                case ClauseType.LessOrEqual:
                    return new BinaryOperator(firstOperand, second, BinaryOperatorType.LessOrEqual);
                case ClauseType.Like:
                    return new BinaryOperator(firstOperand, second, BinaryOperatorType.Like);
                case ClauseType.NotLike:
                    return Not(new BinaryOperator(firstOperand, second, BinaryOperatorType.Like));
                case ClauseType.Between:
                    return new BetweenOperator(firstOperand, second, third);
                case ClauseType.NotBetween:
                    return Not(new BetweenOperator(firstOperand, second, third));
                case ClauseType.Contains:
                    return new FunctionOperator(FunctionOperatorType.Contains, firstOperand, second);
                case ClauseType.DoesNotContain:
                    return Not(new FunctionOperator(FunctionOperatorType.Contains, firstOperand, second));
                case ClauseType.BeginsWith:
                    return new FunctionOperator(FunctionOperatorType.StartsWith, firstOperand, second);
                case ClauseType.EndsWith:
                    return new FunctionOperator(FunctionOperatorType.EndsWith, firstOperand, second);
                case ClauseType.IsNull:
                    return new UnaryOperator(UnaryOperatorType.IsNull, firstOperand);
                case ClauseType.IsNotNull:
                    return Not(new UnaryOperator(UnaryOperatorType.IsNull, firstOperand));
                case ClauseType.AnyOf:
                    return new InOperator(firstOperand, additionalOperands);
                case ClauseType.NoneOf:
                    return Not(new InOperator(firstOperand, additionalOperands));
                case ClauseType.IsNullOrEmpty:
                    return new FunctionOperator(FunctionOperatorType.IsNullOrEmpty, firstOperand);
                default:
                    // In this stub, every clause type not matched above falls through to
                    // Not(IsNullOrEmpty), including IsNotNullOrEmpty. DevExpress instead builds
                    // criteria specific to its other clause types, such as the date-interval ones.
                    return Not(new FunctionOperator(FunctionOperatorType.IsNullOrEmpty, firstOperand));
            }
        }

        private static CriteriaOperator Not(CriteriaOperator operand)
        {
            return new UnaryOperator(UnaryOperatorType.Not, operand);
        }

        /// <summary>
        /// The reverse of <see cref="Visit(ClauseType, CriteriaOperator, IList{CriteriaOperator})"/>: reads a
        /// single condition on a column as a clause. False when <paramref name="criteria"/> is not one.
        /// </summary>
        internal static bool TryGetClause(CriteriaOperator criteria, out ClauseType clauseType, out OperandProperty property, out List<CriteriaOperator> operands)
        {
            bool not = false;
            var unary = criteria as UnaryOperator;
            if (!ReferenceEquals(unary, null) && unary.OperatorType == UnaryOperatorType.Not)
            {
                not = true;
                criteria = unary.Operand;
                unary = criteria as UnaryOperator;
            }
            clauseType = ClauseType.Equals;
            property = null;
            operands = new List<CriteriaOperator>();
            var binary = criteria as BinaryOperator;
            var function = criteria as FunctionOperator;
            var between = criteria as BetweenOperator;
            var @in = criteria as InOperator;
            if (!ReferenceEquals(binary, null))
            {
                property = binary.LeftOperand as OperandProperty;
                operands.Add(binary.RightOperand);
                ClauseType[] byOperator = { ClauseType.Equals, ClauseType.DoesNotEqual, ClauseType.Greater, ClauseType.Less, ClauseType.LessOrEqual, ClauseType.GreaterOrEqual, ClauseType.Like };
                if ((int)binary.OperatorType >= byOperator.Length || (not && binary.OperatorType != BinaryOperatorType.Like))
                    return false;
                clauseType = not ? ClauseType.NotLike : byOperator[(int)binary.OperatorType];
            }
            else if (!ReferenceEquals(unary, null) && unary.OperatorType == UnaryOperatorType.IsNull)
            {
                property = unary.Operand as OperandProperty;
                clauseType = not ? ClauseType.IsNotNull : ClauseType.IsNull;
            }
            else if (!ReferenceEquals(between, null))
            {
                property = between.TestExpression as OperandProperty;
                operands.Add(between.BeginExpression);
                operands.Add(between.EndExpression);
                clauseType = not ? ClauseType.NotBetween : ClauseType.Between;
            }
            else if (!ReferenceEquals(@in, null))
            {
                property = @in.LeftOperand as OperandProperty;
                operands.AddRange(@in.Operands);
                clauseType = not ? ClauseType.NoneOf : ClauseType.AnyOf;
            }
            else if (!ReferenceEquals(function, null) && function.Operands.Count > 0)
            {
                property = function.Operands[0] as OperandProperty;
                operands.AddRange(function.Operands.Skip(1));
                switch (function.OperatorType)
                {
                    case FunctionOperatorType.Contains:
                        clauseType = not ? ClauseType.DoesNotContain : ClauseType.Contains;
                        break;
                    case FunctionOperatorType.IsNullOrEmpty:
                        clauseType = not ? ClauseType.IsNotNullOrEmpty : ClauseType.IsNullOrEmpty;
                        break;
                    case FunctionOperatorType.StartsWith:
                    case FunctionOperatorType.EndsWith:
                        if (not)
                            return false;
                        clauseType = function.OperatorType == FunctionOperatorType.StartsWith ? ClauseType.BeginsWith : ClauseType.EndsWith;
                        break;
                    default:
                        return false;
                }
            }
            return !ReferenceEquals(property, null);
        }
    }
}
