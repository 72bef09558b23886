/*
 * Pads a string with repeats of padCharacter up to minimumLength. Right puts the text first
 * ("abc", 5, "*" gives "abc**"), Left puts it last, and other alignments return only the padding.
 * Null text is returned unchanged.
 */
using Seagull.Data.Formatting;
using System.Windows.Forms;

namespace Seagull.Forms.Controls
{
	public class StringManipulations
	{
		public static string PadToMinimum(string s, int minimumLength,
			string padCharacter, PadAlignment alignment)
		{
			if (s == null)
			{
				return s;
			}
			if (s.Length >= minimumLength)
			{
				return s;
			}
			string padded = string.Empty;
			switch(alignment)
			{
				case PadAlignment.Right:
					padded = s;
					break;
				default:
					break;
			}
			for (int pad = minimumLength-s.Length, i = 0; i < pad; i++)
			{
				padded += padCharacter;
			}
			switch(alignment)
			{
				case PadAlignment.Left:
					padded += s;
					break;
				default:
					break;
			}
			return padded;
		}
	}
}
