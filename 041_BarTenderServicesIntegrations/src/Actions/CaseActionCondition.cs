using System;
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
    }
}
