/*
 * Looks up numbered message texts in an assembly resource table by the enum member's name and
 * fills in the parameters. Show then displays the text in a message box; its caption defaults to
 * the application name and its icon follows the member's name prefix.
 */
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace Seagull.BtSystem.UI
{
	/// <summary>
	/// The suite's numbered user messages. Each number has a text in SeagullMessages.resx (named as
	/// the number) with {0}, {1}, ... for its parameters.
	/// </summary>
	public static class SeagullMessage
	{
		public enum MsgNum
		{
			BtUI_PATCH_FILE_DOES_NOT_EXIST,
			MT_INTEG_ACCESS_NOT_ALLOWED,
			TrialOrBetterLicenseRequired,
			W_DB_DB_NAME_ALREADY_EXISTS,
			W_DB_INVALID_DB_NAME,
			WmiQueryError,
			WmiSecurityError,
		}

		/// <summary>
		/// Texts are read from the assembly holding this class, in the current UI culture at each
		/// lookup.
		/// </summary>
		private static readonly ResourceManager _texts = new ResourceManager("Seagull.BtSystem.UI.SeagullMessages", typeof(SeagullMessage).Assembly);

		/// <summary>
		/// The message's text with the parameters filled in.
		/// </summary>
		public static string GetDescription(MsgNum id, params string[] parameters)
		{
			// A member with no resource text falls back to its own name, so the box still shows
			// something.
			string text = _texts.GetString(id.ToString()) ?? id.ToString();
			return parameters == null || parameters.Length == 0 ? text : string.Format(CultureInfo.CurrentCulture, text, parameters);
		}

		public static DialogResult Show(MsgNum id, params string[] parameters)
		{
			return Show(null, UiHelper.AppName, id, parameters);
		}

		public static DialogResult Show(string caption, MsgNum id, params string[] parameters)
		{
			return Show(null, caption, id, parameters);
		}

		public static DialogResult Show(IWin32Window owner, MsgNum id, params string[] parameters)
		{
			return Show(owner, UiHelper.AppName, id, parameters);
		}

		private static DialogResult Show(IWin32Window owner, string caption, MsgNum id, string[] parameters)
		{
			// Only members whose names start with "W_" show a warning icon; every other member,
			// such as WmiQueryError, shows an error icon.
			MessageBoxIcon icon = id.ToString().StartsWith("W_") ? MessageBoxIcon.Warning : MessageBoxIcon.Error;
			return MessageBox.Show(owner, GetDescription(id, parameters), caption, MessageBoxButtons.OK, icon);
		}
	}
}
