using System;
using System.Collections.Generic;
using System.Linq;
using Seagull.Framework.Collections;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// A variable an integration, an action or an integration file offers to the actions: its name, the
    /// type of its value and a value to show (and to run a test with) at design time.
    /// </summary>
    public class VariableInfo
    {
        private object _sampleValue;

        /// <summary>
        /// Initializes a new instance with the name, type and sample value of another one.
        /// </summary>
        public VariableInfo(VariableInfo variableInfo)
            : this(variableInfo.VariableName, variableInfo.VariableType, variableInfo.SampleValue)
        {
        }

        /// <summary>
        /// Initializes a new instance; a null type stands for text.
        /// </summary>
        public VariableInfo(string variableName, Type variableType, object sampleValue)
        {
            VariableName = variableName;
            VariableType = variableType ?? typeof(string);
            _sampleValue = sampleValue;
        }

        /// <summary>
        /// Raised with the name and the new value when the sample value changes.
        /// </summary>
        public event Action<string, object> SampleValueChangedEvent;

        /// <summary>
        /// Gets the name of the variable (without the % tags).
        /// </summary>
        public string VariableName { get; private set; }

        /// <summary>
        /// Gets the type of the variable's value.
        /// </summary>
        public Type VariableType { get; private set; }

        /// <summary>
        /// Gets or sets the design-time value of the variable; null when it has none.
        /// </summary>
        public object SampleValue
        {
            get { return _sampleValue; }
            set
            {
                if (Equals(_sampleValue, value))
                {
                    return;
                }

                _sampleValue = value;
                var handler = SampleValueChangedEvent;
                if (handler != null)
                {
                    handler(VariableName, value);
                }
            }
        }

        /// <summary>
        /// The type of a variable known by its name: the raw byte contents are byte arrays, the record
        /// count a number and the current record a set of named field values; any other is text.
        /// </summary>
        internal static Type GetVariableType(string variableName)
        {
            if (variableName != null && variableName.EndsWith("Bytes", StringComparison.Ordinal))
            {
                return typeof(byte[]);
            }

            switch (variableName)
            {
                case VariableNames.RecordSetRecordCount:
                    return typeof(int);
                case VariableNames.CurrentRecordSet:
                    return typeof(IDictionary<string, object>);
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// One variable for each value of the dictionary, typed by the value (text when it is null).
        /// </summary>
        internal static List<VariableInfo> FromDictionary(DynamicConcurrentDictionary variables)
        {
            return variables == null
                ? new List<VariableInfo>()
                : variables.Dictionary.OrderBy(pair => pair.Key, StringComparer.OrdinalIgnoreCase)
                    .Select(pair => new VariableInfo(pair.Key, pair.Value == null ? null : pair.Value.GetType(), pair.Value)).ToList();
        }

        /// <summary>
        /// Adds the named variables that are not in the list yet (names ignore case); empty names are
        /// left out.
        /// </summary>
        internal static List<VariableInfo> AddNew(List<VariableInfo> list, IEnumerable<VariableInfo> variables)
        {
            foreach (VariableInfo variable in variables)
            {
                if (!string.IsNullOrEmpty(variable.VariableName) &&
                    !list.Any(v => string.Equals(v.VariableName, variable.VariableName, StringComparison.OrdinalIgnoreCase)))
                {
                    list.Add(variable);
                }
            }

            return list;
        }

        /// <summary>
        /// Adds a variable for each of the names (typed by <see cref="GetVariableType(string)"/>, with no
        /// sample value) that is not in the list yet.
        /// </summary>
        internal static List<VariableInfo> AddNew(List<VariableInfo> list, params string[] variableNames)
        {
            return AddNew(list, variableNames.Select(name => new VariableInfo(name, GetVariableType(name), null)));
        }
    }
}
