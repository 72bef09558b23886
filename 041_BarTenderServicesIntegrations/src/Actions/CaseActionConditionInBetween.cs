using System;
using Seagull.Framework;
using Seagull.Framework.Serialization;
using Seagull.Framework.Extensions;
using System.Xml.Schema;
using System.Xml.Serialization;
using Seagull.Framework.IO;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// A condition that the data passed to the <see cref="CaseAction"/> 
    /// falls between a start and an end range.
    /// </summary>
    [Serializable]
    [XmlRoot("CaseActionConditionInBetween")]
    public class CaseActionConditionInBetween : CaseActionCondition
    {
        /// <summary>
        /// Default constructor that allows us to initialize data
        /// </summary>
        public CaseActionConditionInBetween()
            : base()
        {
            // A deserialized condition that has no StartRange or EndRange attribute keeps these
            // defaults.
            this.StartRange = "1";
            this.EndRange = "10";
        }

        public CaseActionConditionInBetween(string rangeStart, string rangeEnd)
            : this()
        {
            // Bounds are stored as given, null included. Nothing here checks that they are numeric
            // or that start is not above end.
            this.StartRange = rangeStart;
            this.EndRange = rangeEnd;
        }
        
        [XmlAttribute]
        public string StartRange { get; set; }

        [XmlAttribute]
        public string EndRange { get; set; }

        [XmlIgnore]
        public override CaseActionConditionType ConditionType
        {
            get { return CaseActionConditionType.InBetween; }
        }

        public override System.Collections.Generic.IEnumerable<string> GetOperands()
        {
            return new[] { StartRange, EndRange };
        }

        /// <summary>
        /// The value lies in the range, both ends included.
        /// </summary>
        internal override bool IsMatch(object value, ActionContext context)
        {
            return CompareWithOperand(value, context.Resolve(StartRange)) >= 0 && CompareWithOperand(value, context.Resolve(EndRange)) <= 0;
        }

        /// <summary>
        /// The range, e.g. "1 - 10".
        /// </summary>
        protected override string ToRepresentation(string listSeparator)
        {
            return StartRange + " - " + EndRange;
        }
    }
}
