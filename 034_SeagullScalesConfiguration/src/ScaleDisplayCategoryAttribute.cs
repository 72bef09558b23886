/*
 * Marks a property's category with a resource key. CategoryAttribute passes that key to
 * GetLocalizedString, which looks it up in the assembly's Resources and falls back to the key when
 * no string is found.
 */
using System.Text;
using Seagull.Scales.Configuration.Properties;
using System.ComponentModel;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Provides support for category attribute localization.
    /// </summary>
    internal class ScaleDisplayCategoryAttribute : CategoryAttribute
    {
        public ScaleDisplayCategoryAttribute(string name)
            : base(name)
        {
        }

        protected override string GetLocalizedString(string stringId)
        {
            return Resources.ResourceManager.GetString(stringId);
        }
    }
}
