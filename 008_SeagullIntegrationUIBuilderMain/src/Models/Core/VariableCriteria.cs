/*
 * Pairs a DevExpress criteria expression with a string of variable data types, and converts both
 * to and from the ActionConditionExpression stored on actions.
 * SetVariableDataTypeStringFromDefault builds the type string in three steps: it walks the
 * criteria tree with CollectOperandPropertyVariables, asks the VariableListProvider for each
 * referenced variable's type, and formats the name and type pairs through
 * ActionConditionExpression.
 */
using DevExpress.Data.Filtering;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations;
using System.Collections.Generic;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    public class VariableCriteria
    {
        public VariableCriteria(CriteriaOperator criteriaOperator, string variableDataTypes = "")
        {
            CriteriaOperator = criteriaOperator;
            VariableDataTypeString = variableDataTypes;
        }

        public CriteriaOperator CriteriaOperator
        {
            get;
            set;
        }

        public string CriteriaOperatorString
        {
            // A null criteria yields an empty string; otherwise the text comes from
            // LegacyToString, the same form the conversion operator stores as Expression.
            get { return !ReferenceEquals(CriteriaOperator, null) ? CriteriaOperator.LegacyToString() : string.Empty; }
        }

        public string VariableDataTypeString
        {
            get;
            set;
        }

        public void SetVariableDataTypeStringFromDefault(VariableListProvider variableListProvider)
        {
            // Without a criteria or a provider there is nothing to look up, so any earlier type
            // string is cleared rather than kept.
            if (ReferenceEquals(CriteriaOperator, null) || variableListProvider == null)
            {
                VariableDataTypeString = string.Empty;
                return;
            }

            var variableNames = CollectOperandPropertyVariables(CriteriaOperator);
            // One pair is built per distinct variable name, because the names arrive in a set.
            var variableNameTypePair = new List<KeyValuePair<string, global::BarTender.Services.Integrations.VariableDataType>>();
            foreach (string vn in variableNames)
            {
                variableNameTypePair.Add(new KeyValuePair<string, global::BarTender.Services.Integrations.VariableDataType>(vn, variableListProvider.GetVariableType(vn).ToVariableDataType()));
            }

            VariableDataTypeString = ActionConditionExpression.ToVariableDataTypeString(variableNameTypePair);
        }

        public static explicit operator ActionConditionExpression(VariableCriteria variableCriteria)
        {
            // A null criteria becomes an empty Expression, and the language is always Default.
            return new ActionConditionExpression
            {
                Language = ActionConditionLanguage.Default,
                Expression = !ReferenceEquals(variableCriteria.CriteriaOperator, null) ? variableCriteria.CriteriaOperator.LegacyToString() : string.Empty,
                VariableDataTypeString = variableCriteria.VariableDataTypeString
            };
        }

        public static explicit operator VariableCriteria(ActionConditionExpression actionConditionExpression)
        {
            // The reverse conversion re-parses the stored text with CriteriaOperator.TryParse and
            // carries the type string over unchanged.
            return new VariableCriteria(CriteriaOperator.TryParse(actionConditionExpression.Expression), actionConditionExpression.VariableDataTypeString);
        }

        public static HashSet<string> CollectOperandPropertyVariables(CriteriaOperator criteriaOperator)
        {
            // The visitor records the name of every OperandProperty node, skips blank names and
            // passes each name through RemoveEnclosingChars('%'); the HashSet turns a variable
            // used twice into a single entry.
            HashSet<string> variableNames = new HashSet<string>();
            DevExpressCriteriaWalker walker = new DevExpressCriteriaWalker();
            walker.OnVisit = (cw, co, args) =>
            {
                OperandProperty operand = co as OperandProperty;
                if (!ReferenceEquals(operand, null) && !string.IsNullOrWhiteSpace(operand.PropertyName))
                {
                    variableNames.Add(operand.PropertyName.RemoveEnclosingChars('%'));
                }
                return false;
            };
            walker.Walk(criteriaOperator);
            return variableNames;
        }
    }
}
