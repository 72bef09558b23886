/*
 * Supplies XAML with a fixed map from four TraceLevel values to their resource display strings,
 * returning the dictionary itself as the extension's value.
 */
using System.Diagnostics;
using System.Collections.Generic;
using Seagull.Administration.Module.SystemDb.Properties;

namespace Seagull.Administration.Module.SystemDb.MarkupExtensions
{
    internal class TraceLevelToStringExtension : System.Windows.Markup.MarkupExtension
    {
        /// <summary>
        /// Provide value (overriden from MarkupExtension)
        /// </summary>
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return GetEnumList();
        }

        /// <summary>
        /// Built once for the whole type, so ProvideValue and GetEnumList always return this same
        /// instance and any change made through it is seen by every caller.
        /// </summary>
        private static Dictionary<object, string> _dict = new Dictionary<object, string>
        {
            { TraceLevel.Info, Resources.TraceLevel_Info },                       
            { TraceLevel.Warning, Resources.TraceLevel_Warning },
            { TraceLevel.Error, Resources.TraceLevel_Error },
            { TraceLevel.Verbose, Resources.TraceLevel_Verbose }
        }; 

        public Dictionary<object, string> GetEnumList()
        {
            return _dict;
        }
    }
}
