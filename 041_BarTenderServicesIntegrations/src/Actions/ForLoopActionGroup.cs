#region

using System.Threading;
using System.Globalization;
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;

using Seagull.Framework.Extensions;
using Seagull.Framework.Util;
using Seagull.Services.Integration.Contracts;

using BarTender.Services.Integrations.Actions.Util;
#endregion

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Defines a ForLoopActionGroup.
	/// </summary>
	[Serializable]
	[XmlRoot("ForLoopActionGroup")]
	public class ForLoopActionGroup : ActionGroup
	{
		#region Constants

		/// <summary>
		/// Default value for the IterationValue property.
		/// </summary>
		public const string DefaultIterationValue = "1";

		/// <summary>
		/// Default value for the StartValue property.
		/// </summary>
		public const string DefaultStartValue = "1";

		/// <summary>
		/// Default value for the EndValue property.
		/// </summary>
		public const string DefaultEndValue = "10";

		/// <summary>
		/// Default value for the LoopVariable property.
		/// </summary>
		public const string DefaultLoopVariable = "index";

		/// <summary>
		/// Default value for the IsIncrement property.
		/// </summary>
		public const bool DefaultIsIncrement = true;

		/// <summary>
		/// The XML attribute name used to serialize <see cref="LoopVariable"/> in the action's XML representation.
		/// </summary>
		public const string LoopVariableAttribute = "LoopVariable";

		/// <summary>
		/// The XML attribute name used to serialize <see cref="StartValue"/> in the action's XML representation.
		/// </summary>
		public const string StartValueAttribute = "StartValue";

		/// <summary>
		/// The XML attribute name used to serialize <see cref="EndValue"/> in the action's XML representation.
		/// </summary>
		public const string EndValueAttribute = "EndValue";

		/// <summary>
		/// The XML attribute name used to serialize <see cref="IterationValue"/> in the action's XML representation.
		/// </summary>
		public const string IterationValueAttribute = "IterationValue";

		/// <summary>
		/// The XML attribute name used to serialise <see cref="IsIncrement"/> in the action's XML representation.
		/// </summary>
		public const string IsIncrementAttribute = "IsIncrement";
		#endregion

		#region Instance Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ForLoopActionGroup"/> class.
		/// </summary>
		public ForLoopActionGroup()
			: base()
		{
			// The XmlSerializer uses this constructor, so these defaults apply to anything the XML
			// does not set.
			InitializeProperties_ForLoopActionGroup();
		}
		#endregion

		#region Instance Methods

		/// <summary>
		/// The loop bounds and step are kept as strings rather than numbers. The defaults describe
		/// a loop over "index" from 1 to 10, counting up by 1.
		/// </summary>
		public void InitializeProperties_ForLoopActionGroup()
		{
			Name = "For Loop";
			LoopVariable = DefaultLoopVariable;
			StartValue = DefaultStartValue;
			EndValue = DefaultEndValue;
			IterationValue = DefaultIterationValue;
			IsIncrement = DefaultIsIncrement;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the variable used to iterate through the looping values.
		/// </summary>
		/// <value>
		/// The variable used to iterate through the looping values.
		/// </value>
		[XmlAttribute]
		[DefaultValue(DefaultLoopVariable)]
		public string LoopVariable { get; set; }

		/// <summary>
		/// Gets or sets the starting value for the for loop.
		/// </summary>
		/// <value>
		/// The stard value for the for loop.
		/// </value>
		[XmlAttribute]
		[DefaultValue(DefaultStartValue)]
		public string StartValue { get; set; }

		/// <summary>
		/// Gets or sets the end value of the for loop. The loop terminates when this value is reached.
		/// </summary>
		/// <value>
		/// The end value of the for loop.
		/// </value>
		[XmlAttribute]
		[DefaultValue(DefaultEndValue)]
		public string EndValue { get; set; }

		/// <summary>
		/// Gets or sets a value by which the LoopVariable increments each iteration of the loop.
		/// </summary>
		/// <value>
		/// The iteration value.
		/// </value>
		[XmlAttribute]
		[DefaultValue(DefaultIterationValue)]
		public string IterationValue { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the loop variable is to be incremented or decremented with each iteration of the loop.
		/// </summary>
		/// <value>
		/// <c>true</c> if the loop variable is to be incremented; <c>false</c> if the loop variable is to be decremented.
		/// </value>
		[XmlAttribute]
		[DefaultValue(DefaultIsIncrement)]
		public bool IsIncrement { get; set; }

		/// <summary>
		/// Determines whether [IS INCREMENT] should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeIsIncrement()
		{
			// true is the default, so the attribute is written only when the loop counts down.
			// Leaving it out means incrementing.
			return !IsIncrement;
		}
		#endregion

		#region Run

		/// <summary>
		/// Runs the child actions for each value of the loop variable, from the start value to the end value
		/// (both included), counting up or down by the iteration value; the values may name variables.
		/// </summary>
		protected override void RunIterations(ActionContext context, CancellationToken token)
		{
			decimal start = ReadNumber(StartValue, context);
			decimal end = ReadNumber(EndValue, context);
			decimal step = ReadNumber(IterationValue, context);
			if (step <= 0)
			{
				throw new InvalidOperationException(string.Format("{0}: the iteration value {1} is not above zero.", Name, step));
			}

			for (decimal value = start; IsIncrement ? value <= end : value >= end; value += IsIncrement ? step : -step)
			{
				context.Variables[LoopVariable] = value;
				if (!RunIteration(context, token))
				{
					break;
				}
			}
		}

		/// <summary>
		/// A for loop is a loop.
		/// </summary>
		internal override bool IsLoop
		{
			get { return true; }
		}

		private static decimal ReadNumber(string text, ActionContext context)
		{
			string resolved = context.Resolve(text);
			decimal number;
			if (!decimal.TryParse(resolved, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
			{
				throw new FormatException(string.Format("\"{0}\" is not a number.", resolved));
			}

			return number;
		}

		#endregion

		#region XmlSerializable Implementation

		/// <summary>
		/// Raw deserialization of all XML attributes other than the Type attribute and the ones that represent base class properties.
		/// The CurrentNode is expected to be at an attribute.
		/// </summary>
		/// <param name="reader">XML reader being deserialized.</param>
		protected override void OnSerializeReadDerivedXmlAttributes(XmlReader reader)
		{
			// GetAttribute returns null for a missing attribute, so any of these four that is
			// absent becomes null, not its Default constant.
			LoopVariable = reader.GetAttribute(LoopVariableAttribute);
			StartValue = reader.GetAttribute(StartValueAttribute);
			EndValue = reader.GetAttribute(EndValueAttribute);
			IterationValue = reader.GetAttribute(IterationValueAttribute);
			// The writer omits this attribute when it is true, so a missing attribute has to read
			// back as DefaultIsIncrement.
			IsIncrement = ReadBooleanAttribute(reader, IsIncrementAttribute, DefaultIsIncrement);
		}

		/// <summary>
		/// Raw serialization of all XML attributes other than the Type attribute and the one that represent base class properties.
		/// The CurrentNode is expected to be to the main element.
		/// </summary>
		/// <param name="writer">XML writer being serialized to.</param>
		protected override void OnSerializeWriteDerivedXmlAttributes(XmlWriter writer)
		{
			// These four attributes are always written, even at their defaults, so the
			// GetAttribute calls in the reader find them.
			writer.WriteAttributeString(LoopVariableAttribute, LoopVariable);
			writer.WriteAttributeString(StartValueAttribute, StartValue);
			writer.WriteAttributeString(EndValueAttribute, EndValue);
			writer.WriteAttributeString(IterationValueAttribute, IterationValue);

			// Only the value "false" is ever written here; true is expressed by leaving the
			// attribute out.
			if (ShouldSerializeIsIncrement())
			{
				writer.WriteAttributeString(IsIncrementAttribute, "false");
			}

		}
		#endregion

		/// <summary>
		/// The variables the action sets when it runs, with those of the base.
		/// </summary>
		public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
		{
			return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), LoopVariable);
		}
	}
}
