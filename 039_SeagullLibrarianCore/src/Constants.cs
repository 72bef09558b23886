using System.IO;

namespace Seagull.Librarian.Core
{
    /// <summary>
    /// Handles any constants used by the Vault, paths are always made in reference to the lib:// syntax.
    /// </summary>
    public static class Constants
    {
        public readonly static string VaultPrefix = "lib" + Path.VolumeSeparatorChar;
        public readonly static string VaultRootString = VaultPrefix + @"//";
        public readonly static int VaultRootLength = VaultRootString.Length;
    }
}
