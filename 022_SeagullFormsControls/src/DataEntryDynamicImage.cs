/*
 * Declares a subclass of DataEntryStaticImage that adds no members and only calls the base
 * constructor.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Seagull.Data.Formatting;
using Seagull.Framework.Formatting.Graphs;

namespace Seagull.Forms.Controls
{
	public class DataEntryDynamicImage : DataEntryStaticImage
	{
		public DataEntryDynamicImage()
			: base()
		{
		}
	}
}
