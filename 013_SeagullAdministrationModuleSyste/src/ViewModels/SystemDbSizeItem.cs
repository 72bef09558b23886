/*
 * Concrete size entry keyed by a SystemDbSizeItems value, with nullable used and reserved amounts.
 */
namespace Seagull.Administration.Module.SystemDb.ViewModels
{
	public class SystemDbSizeItem : SystemDbSizeInfoBase<SystemDbSizeItems, long?, long?>
	{
		public SystemDbSizeItem(SystemDbSizeItems category, long? used, long? reserved)
			: base(category, used, reserved)
		{
		}
	}
}
