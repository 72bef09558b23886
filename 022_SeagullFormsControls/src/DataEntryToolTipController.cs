/*
 * A DevExpress tooltip controller preset with fixed delays and the super-tip style.
 */
namespace Seagull.Forms.Controls
{
	using DevExpress.Utils;

	public class DataEntryToolTipController : ToolTipController
	{
		public DataEntryToolTipController() : base()
		{
			// In milliseconds, a tip closes after five seconds and appears after 0.2 seconds.
			this.AutoPopDelay = 5000;
			this.InitialDelay = 200;
			this.ReshowDelay = 200;
			this.ToolTipType = ToolTipType.SuperTip;
		}
	}
}
