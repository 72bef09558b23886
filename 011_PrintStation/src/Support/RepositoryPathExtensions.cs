using System;
using Seagull.Repository;

namespace PrintStation.Support
{
    /// <summary>
    /// Comparisons of repository paths that the station makes. Separators ('\' or '/') and a
    /// trailing separator do not count.
    /// </summary>
    public static class RepositoryPathExtensions
    {
        public static bool Equals(this Path path, string other, StringComparison comparison)
        {
            return other != null && string.Equals(Normalize(path.ToString()), Normalize(other), comparison);
        }

        /// <summary>
        /// True when the path is the other path or lies below it, ignoring case: "C:\Labels\A"
        /// contains "C:\Labels".
        /// </summary>
        public static bool Contains(this Path path, Path other)
        {
            string inner = Normalize(path.ToString());
            string outer = Normalize(other.ToString());
            return string.Equals(inner, outer, StringComparison.CurrentCultureIgnoreCase)
                || inner.StartsWith(outer + "/", StringComparison.CurrentCultureIgnoreCase);
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', '/').TrimEnd('/');
        }
    }
}
