using System.Collections.Generic;

namespace Seagull.Repository
{
    /// <summary>
    /// Values a program attaches to file or folder info by name (e.g. its "FileType").
    /// </summary>
    public class CustomProperties : Dictionary<string, object>
    {
        /// <summary>
        /// The value of a name as T; default(T) when it is not set or of another type.
        /// </summary>
        public T GetPropertyValue<T>(string name)
        {
            object value;
            return TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }
    }
}
