using System.Security.Principal;
using System.Windows.Forms;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.UI;
using Seagull.Security;

namespace Seagull.DataViewer
{
  /// <summary>
  /// Permission checks of the viewer, answered by the security settings. On denial they show an
  /// error box naming the current Windows user and return false.
  /// </summary>
  public static class SecuritySupport
  {
    /// <summary>
    /// The right to run the viewer: right 1 of the History Explorer application (right 0 is the
    /// application's administrative right).
    /// </summary>
    public static readonly SecurityPermission RunPermission = SecurityManager.GetSecurityPermission(SecurityApplication.HistoryExplorer, 1);

    public static bool HasRunPermission()
    {
      if (SecurityManager.Instance.HasPermission(RunPermission))
      {
        return true;
      }

      string deniedText = string.Format(BtStrings.IDS_PERMISSION_DENIED_FROM_SECURITY_CENTER,
        WindowsIdentity.GetCurrent().Name,
        SecurityManager.SecurityPermissionText(RunPermission),
        SecurityManager.SecurityApplicationText(RunPermission));
      MessageBox.Show(deniedText, UiHelper.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
      return false;
    }
  }
}
