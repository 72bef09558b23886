/*
 * Four public static string fields holding fixed names; as plain fields rather than constants, any
 * code can reassign them.
 */
namespace SupportCollector
{
	public class BarTenderSupportAmazonBuckets
	{
		static public string US = "support-us";
		static public string IreLand = "support-eu";
		static public string Singapore = "support-tw";
		static public string Japan = "support-jp";
	}
}
