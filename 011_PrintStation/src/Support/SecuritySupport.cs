/*
 * Asks the security manager whether the current Windows user holds one of three print-station
 * permissions. On refusal it shows an error box naming the user, the permission and the
 * application. ParentWindow is shared static state that owns the message boxes, and its setter
 * also hands the window handle to the security manager. When that window is topmost, the check
 * first runs with the interactive session off. If that fails, it retries with Topmost lowered so
 * any login prompt is not hidden behind the window.
 */
using System.Windows;
using Seagull.Security;
using System.Windows.Interop;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem;
using System.Security.Principal;

namespace PrintStation.Support
{
    public class SecuritySupport
    {
        /// <summary>
        /// One parent window is shared by every check in the process.
        /// </summary>
        private static Window _window;

        public static bool HasRunPermission()
        {
            SecurityPermission permission = SecurityPermission.PrintStationRun;

            return HasPermission(permission);
        }

        public static bool HasAdministerPermission()
        {
            SecurityPermission permission = SecurityPermission.PrintStationAdminister;

            return HasPermission(permission);
        }

        public static bool HasExitFullScreenPermission()
        {
            SecurityPermission permission = SecurityPermission.PrintStationExitFullScreen;

            return HasPermission(permission);
        }
        
        /// <summary>
        /// Returns true on the first successful check and false only after the denial message box
        /// has been shown.
        /// </summary>
        private static bool HasPermission(SecurityPermission permission)
        {
          // A missing parent window counts as not topmost, so a single ordinary check is made.
          bool isWindowTopMost = (ParentWindow != null && ParentWindow.Topmost);

          if (isWindowTopMost)
          {
            // The migrated login screen will always be TopMost, so we need to be aware of 
            // the fact that the login screen will be hidden behind the dialog 
            // box if we don't create our security prompt non-interactively. 
            SecurityManager.InteractiveSession = false;

            bool nativeShow = SecurityManager.Instance.HasPermission(permission);
            // InteractiveSession is turned back on straight after the silent check, so the retry
            // and any later checks run interactively.
            SecurityManager.InteractiveSession = true;

            if (nativeShow)
            {
              return true;
            }

            // Try again after allowing the login screen to sit behind our dialog boxes. 
            ParentWindow.Topmost = false;
            bool pageShow = SecurityManager.Instance.HasPermission(permission);
            
            // In this branch isWindowTopMost is true, so the window is made topmost again once the
            // interactive check has returned.
            ParentWindow.Topmost = isWindowTopMost;

            if (pageShow)
            {
              return true;
            }
          }
          else if (SecurityManager.Instance.HasPermission(permission))
          {
            return true;
          }

          string checkFormText = PrintStation.Properties.Resources.Control_MainWindowTitle;

          string deniedText = null;

          // The format arguments are, in order, the current Windows account name, the permission's
          // text and the application's text.
          deniedText = string.Format(BtStrings.IDS_PERMISSION_DENIED_FROM_SECURITY_CENTER,
          WindowsIdentity.GetCurrent().Name,
          SecurityManager.SecurityPermissionText(permission),
          SecurityManager.SecurityApplicationText(permission));

          if (ParentWindow != null)
          {
            MessageBox.Show(ParentWindow, deniedText, checkFormText, MessageBoxButton.OK, MessageBoxImage.Error);
          }
          else
          {
            MessageBox.Show(deniedText, checkFormText, MessageBoxButton.OK, MessageBoxImage.Error);
          }
          return false;
        }

        public static Window ParentWindow
        {

          get
          {
            return _window;
          }
          set
          {
            _window = value;

            // WindowInteropHelper reports a zero handle until the window's native handle exists,
            // so the window should be assigned after that point.
            SecurityManager.Instance.ParentWindow = new WindowInteropHelper(value).Handle;
          }
        }
    }
}
