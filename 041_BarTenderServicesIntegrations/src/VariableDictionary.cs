using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Seagull.Framework.Collections;

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Maintains a set of integration dictionary items in a format that is optimized for XML serialization. The integration dictionary allows you to associate a name with a value.
	/// </summary>
	public class VariableDictionary : DynamicConcurrentDictionary
	{
		/// <summary>
		/// A variable named in text: its name between percent signs, e.g. %FileName%.
		/// </summary>
		private static readonly Regex _variableReference = new Regex(@"%([^%\s]+)%");

		/// <summary>
		/// The variables the service sets itself when an action runs (current time and date, machine,
		/// user and application); no custom variable may take their names.
		/// </summary>
		private static readonly string[] _runTimeVariableNames =
		{
			VariableNames.CurrentTime, VariableNames.CurrentTimeHour, VariableNames.CurrentTimeMinute, VariableNames.CurrentTimeSeconds,
			VariableNames.CurrentDate, VariableNames.CurrentDateDay, VariableNames.CurrentDateMonth, VariableNames.CurrentDateYear,
			VariableNames.DefaultPrinterName, VariableNames.ComputerName, VariableNames.UserName, VariableNames.ApplicationName
		};

		/// <summary>
		/// Passes the item tag name to the base class; this type adds no state or behaviour of its
		/// own.
		/// </summary>
		public VariableDictionary(string itemXmlTagName) : base(itemXmlTagName)
		{
		}

		public VariableDictionary()
		{
		}

		/// <summary>
		/// Whether the name is one of the variables the service sets at run time (names ignore case).
		/// </summary>
		public static bool IsRunTimeVariable(string variableName)
		{
			return _runTimeVariableNames.Contains(variableName, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Sets the variable, adding it when it is not there yet.
		/// </summary>
		public void Add(string name, object value)
		{
			this[name] = value;
		}

		/// <summary>
		/// Whether the variable is set (names ignore case).
		/// </summary>
		public bool Contains(string name)
		{
			return Dictionary.ContainsKey(name);
		}

		/// <summary>
		/// Replaces each reference to a set variable in the text by its value, and once more in the
		/// result, so that a value that refers to a variable is resolved too. References to unset
		/// variables stay as they are.
		/// </summary>
		public string SubstituteTwice(string text)
		{
			return Substitute(Substitute(text));
		}

		/// <summary>
		/// Replaces each reference to a set variable in the text by the variable's value.
		/// </summary>
		internal string Substitute(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}

			return _variableReference.Replace(text, match =>
			{
				object value = this[match.Groups[1].Value];
				return value == null ? match.Value : value.ToString();
			});
		}
	}
}
