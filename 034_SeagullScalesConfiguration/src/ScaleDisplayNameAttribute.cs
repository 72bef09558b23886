using System.ComponentModel;
using Seagull.Scales.Configuration.Properties;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Provides a property grid display name read from a string resource.
    /// <example>[ScaleDisplayName("ScalePropertyGridName_DigitCount")]</example>
    /// </summary>
    internal class ScaleDisplayNameAttribute : DisplayNameAttribute
    {
        private string _stringId;

        /// <param name="stringId">The resource string id to locate.</param>
        public ScaleDisplayNameAttribute(string stringId)
        {
            _stringId = stringId;
        }

        /// <summary>
        /// The name is looked up on every read; an id missing from the resources shows as the id.
        /// </summary>
        public override string DisplayName
        {
            get { return Resources.ResourceManager.GetString(_stringId) ?? _stringId; }
        }
    }
}
