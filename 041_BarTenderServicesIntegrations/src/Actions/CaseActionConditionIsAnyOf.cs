using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Seagull.Framework;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// A condition that the data passed to the <see cref="CaseAction"/> 
    /// matches any of the named conditions. This is a composite type which users other our core types or
    /// the user can create their own with this class as a base.
    /// </summary>
    [Serializable]
    [XmlRoot("CaseActionConditionInAnyOf")]
    public class CaseActionConditionIsAnyOf : CaseActionCondition
    {
        /// <summary>
        /// Values has no setter, so the XML serializer fills this same list by adding to it. The
        /// list must therefore exist before deserialization starts.
        /// </summary>
        private List<string> _operands = new List<string>();

        /// <summary>
        /// Default constructor that allows us to initialize data
        /// </summary>
        public CaseActionConditionIsAnyOf()
            : base()
        {
        }

        /// <summary>
        /// Constructor that allows us to initialize data
        /// </summary>
        /// <param name="operands"></param>
        public CaseActionConditionIsAnyOf(IEnumerable<string> operands)
            : this()
        {
            // Duplicates are kept. A null sequence throws ArgumentNullException.
            _operands.AddRange(operands);
        }

        [XmlElement]
        public List<string> Values
        {
            get
            {
                return _operands;
            }
        }

        [XmlIgnore]
        public override CaseActionConditionType ConditionType
        {
            get { return CaseActionConditionType.IsAnyOf; }
        }

        /// <summary>
        /// The value equals one of the operands.
        /// </summary>
        internal override bool IsMatch(object value, ActionContext context)
        {
            return _operands.Any(operand => CompareWithOperand(value, context.Resolve(operand)) == 0);
        }

        public override IEnumerable<string> GetOperands()
        {
            return _operands;
        }
    }
}
