using System.Reflection;

namespace Seagull.Framework.Extensions
{
	/// <summary>
	/// Extension methods for assemblies.
	/// </summary>
	public static class AssemblyExtensions
	{
		/// <summary>
		/// The simple name of the assembly, for example "Seagull.Framework".
		/// </summary>
		public static string GetAssemblyName(this Assembly assembly)
		{
			return assembly.GetName().Name;
		}
	}
}
