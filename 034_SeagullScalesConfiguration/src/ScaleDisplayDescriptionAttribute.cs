using System.ComponentModel;
using System.Text;
using Seagull.Scales.Configuration.Properties;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Provides a specialized <see cref="System.Resources.ResourceManager"/> Description for a string resource.
    /// <example>[ScaleDisplayDescription("IdsWeightUnits")]</example>
    /// </summary>
    internal class ScaleDisplayDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Only the resource id is kept. The text is looked up on every read, so it follows the
        /// current UI culture.
        /// </summary>
        private string _stringId;

        /// <summary>
        /// ScaleDisplayDescriptionAttribute constructor.
        /// </summary>
        /// <param name="stringId">The resource string id to locate.</param>
        public ScaleDisplayDescriptionAttribute(string stringId)
        {
            _stringId = stringId;
        }

        /// <summary>
        /// Accesses the description associated with the id.
        /// </summary>
        public override string Description
        {
            get
            {
                // GetString returns null when the id is not in the resources, so the description
                // is then null.
                return Resources.ResourceManager.GetString(_stringId);
            }
        }
    }
}
