using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("CaseActionCondition")]
    public class CaseActionCondition
    {
        internal const string CaseActionConditionTag = "CaseActionCondition";
        internal const string CaseActionConditionEqualsTag = "CaseActionConditionEquals";
        internal const string CaseActionConditionInBetweenTag = "CaseActionConditionInBetween";
        /// <summary>
        /// The stored tag ends in "InAnyOf", not "IsAnyOf". Saved files depend on this exact
        /// spelling.
        /// </summary>
        internal const string CaseActionConditionIsAnyOfTag = "CaseActionConditionInAnyOf";



        public static bool IsCaseActionConditionXmlElement(string name)
        {
            return
                name == CaseActionConditionTag ||
                name == CaseActionConditionEqualsTag ||
                name == CaseActionConditionInBetweenTag ||
                name == CaseActionConditionIsAnyOfTag;
        }

        /// <summary>
        /// Picks the concrete subclass from the current element name. Any other name throws
        /// NotImplementedException carrying that name.
        /// </summary>
        public static CaseActionCondition FromXml(XmlReader reader)
        {
            CaseActionCondition caseCondition = null;

            if (reader.Name == CaseActionConditionEqualsTag)
            {
                caseCondition = Serializer.ReadObject<CaseActionConditionEquals>(reader);
                return caseCondition;
            }
            else if (reader.Name == CaseActionConditionInBetweenTag)
            {
                caseCondition = Serializer.ReadObject<CaseActionConditionInBetween>(reader);
                return caseCondition;
            }
            else if (reader.Name == CaseActionConditionIsAnyOfTag)
            {
                caseCondition = Serializer.ReadObject<CaseActionConditionIsAnyOf>(reader);
                return caseCondition;
            }
            else if (reader.Name == CaseActionConditionTag)
            {
                caseCondition = Serializer.ReadObject<CaseActionCondition>(reader);
                return caseCondition;
            }

            throw new NotImplementedException(reader.Name);
        }

        /// <summary>
        /// Pairs with FromXml, which chooses the subclass from the element name.
        /// </summary>
        public void ToXml(XmlWriter writer)
        {
            Serializer.WriteObject(writer, this);
        }

        /// <summary>
        /// Gets the kind of comparison; None for a condition of no kind.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public virtual CaseActionConditionType ConditionType
        {
            get { return CaseActionConditionType.None; }
        }

        /// <summary>
        /// The values the condition compares with, in order.
        /// </summary>
        public virtual IEnumerable<string> GetOperands()
        {
            return new string[0];
        }

        /// <summary>
        /// The condition as shown to the user, e.g. "1", "1 - 10" or "1, 2, 3" (the list separator of the
        /// current culture).
        /// </summary>
        public override string ToString()
        {
            return ToRepresentation(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ");
        }

        /// <summary>
        /// The condition as text that does not depend on the culture (lists joined by ", "), to store
        /// and to compare.
        /// </summary>
        public string ToCultureInvariantRepresentation()
        {
            return ToRepresentation(", ");
        }

        /// <summary>
        /// The operands joined by the list separator.
        /// </summary>
        protected virtual string ToRepresentation(string listSeparator)
        {
            return string.Join(listSeparator, GetOperands());
        }

        /// <summary>
        /// Whether the value (of the select case's variable) meets the condition; variable references in
        /// the operands are replaced by their values first. A condition of no kind is never met.
        /// </summary>
        internal virtual bool IsMatch(object value, ActionContext context)
        {
            return false;
        }

        /// <summary>
        /// The order of the value and an operand: as numbers when both are numbers in the current culture,
        /// else as text (ordinal; no value is empty text).
        /// </summary>
        internal static int CompareWithOperand(object value, string operand)
        {
            string text = value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
            decimal number;
            int comparison;
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number) && TryCompareNumber(operand, number, out comparison))
            {
                return -comparison;
            }

            return Math.Sign(string.CompareOrdinal(text, operand ?? string.Empty));
        }

        /// <summary>
        /// Compares an operand (its text) with a number; false when the operand is not a number in the
        /// current culture.
        /// </summary>
        public static bool TryCompareNumber(object operand, decimal value, out int comparison)
        {
            decimal number;
            if (operand != null && decimal.TryParse(operand.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out number))
            {
                comparison = number.CompareTo(value);
                return true;
            }

            comparison = 0;
            return false;
        }
    }
}
