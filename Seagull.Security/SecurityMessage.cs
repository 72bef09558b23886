using System.Windows.Forms;
using Seagull.BtSystem.UI;

namespace Seagull.Security
{
	/// <summary>
	/// The security messages shown to users; texts in SecurityStrings.resx.
	/// </summary>
	public static class SecurityMessage
	{
		public enum MsgNum
		{
			/// <summary>"{0}" does not have the right "{1}" of "{2}".</summary>
			UserNotOnAccessControlList = 1015,
			Security1015 = UserNotOnAccessControlList,
			Msg1015NoUserPermission = UserNotOnAccessControlList,
			NoPermission = UserNotOnAccessControlList,
			UserNotHavePrivilege = UserNotOnAccessControlList,
			USERACCESS = UserNotOnAccessControlList,
			SecurityPermissionDenied = UserNotOnAccessControlList,
			permissionDenied2 = UserNotOnAccessControlList,
			IDS_ERR_SEC_003 = UserNotOnAccessControlList,
			MT_INTEG_NO_ACCESS = UserNotOnAccessControlList,

			/// <summary>A file could not be read or written: {0}.</summary>
			fileError = 1020,
		}

		public static string GetDescription(MsgNum id, params string[] parameters)
		{
			string text = SecurityManager.Text("Message" + (int)id);
			return parameters == null || parameters.Length == 0 ? text : string.Format(text, parameters);
		}

		public static DialogResult Show(IWin32Window owner, MsgNum id, params string[] parameters)
		{
			return MessageBox.Show(owner, GetDescription(id, parameters), UiHelper.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		public static DialogResult Show(MsgNum id, params string[] parameters)
		{
			return Show(null, id, parameters);
		}
	}
}
