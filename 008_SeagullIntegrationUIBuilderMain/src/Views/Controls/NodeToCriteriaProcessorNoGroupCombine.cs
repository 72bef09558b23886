using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
  /// <summary>
  /// Replaces DevExpress NodeToCriteriaProcessor class to avoid the grouping of the remaining criteria after the filter set by the user is removed.
  /// This prevents the situation where the user set a condition in the editor that is not valid and can not be moved. 
  /// </summary>
  internal class NodeToCriteriaProcessorNoGroupCombine : NodeToCriteriaProcessor
  {
    /// <summary>
    /// Builds one group operator holding every sub-node's result, without merging or flattening
    /// what is left. A single remaining condition therefore stays inside its group, where the user
    /// can still edit or move it.
    /// </summary>
    public override object Visit(IGroupNode ign)
    {
      var operands = new System.Collections.Generic.List<CriteriaOperator>();
      for (int i = 0; i < ign.SubNodes.Count; i++)
      {
        operands.Add(Process(ign.SubNodes[i]));
      }
      {
        CriteriaOperator result = null;
        // Only the And and NotAnd node types map to And; all other types map to Or.
        if (ign.NodeType == GroupType.And || ign.NodeType == GroupType.NotAnd)
        {
          result = new GroupOperator(GroupOperatorType.And, operands);
        }
        else
        {
          result = new GroupOperator(GroupOperatorType.Or, operands);
        }
        // The negated group types wrap the finished group in a Not.
        if (ign.NodeType == GroupType.NotAnd || ign.NodeType == GroupType.NotOr)
        {
          if (!object.ReferenceEquals(result, null))
          {
            result = new UnaryOperator(UnaryOperatorType.Not, result);
          }
        }
        return result;
      }
    }

    // Convert Grid constant value to CriteriaOperator ConstantValue
    public override object Visit(ClauseType clauseType, CriteriaOperator firstOperand, System.Collections.Generic.IList<CriteriaOperator> additionalOperands)
    {
      System.Collections.Generic.IList<CriteriaOperator> newAdditionalOperands = new System.Collections.Generic.List<CriteriaOperator>();
      foreach (CriteriaOperator op in additionalOperands)
      {
        // The exact type test rewrites only plain OperandValue instances. Subclasses such as
        // ConstantValue and parameters pass through unchanged.
        if (op.GetType() == typeof(OperandValue))
          newAdditionalOperands.Add(new ConstantValue(((OperandValue)op).Value));
        else
          newAdditionalOperands.Add(op);
      }

      return base.Visit(clauseType, firstOperand, newAdditionalOperands);
    }
  }
}
