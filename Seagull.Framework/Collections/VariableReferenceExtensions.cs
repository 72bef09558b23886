namespace Seagull.Framework.Collections
{
	/// <summary>
	/// The variable reference tests of <see cref="DynamicConcurrentDictionary"/> as string extensions.
	/// </summary>
	public static class VariableReferenceExtensions
	{
		/// <summary>
		/// True when the text begins with a variable reference (<c>%Name%...</c>).
		/// </summary>
		public static bool StartWithUnresolvedVariable(this string text)
		{
			return DynamicConcurrentDictionary.StartWithUnresolvedVariable(text);
		}
	}
}
