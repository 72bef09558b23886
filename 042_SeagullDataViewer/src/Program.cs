/*
 * Starts the viewer application. It sets connection and registry settings and applies visual
 * styles, then returns without showing a window unless both the edition check and the
 * run-permission check pass. Otherwise it shows the splash screen, parses arguments, and runs the
 * Viewer form on the network singleton.
 */
using System;
using System.Windows.Forms;
using Seagull.BtSystem.UI;
using Seagull.Framework.About;
using Seagull.BtSystem.Client;
using Seagull.BtSystem.BtStringResources;

namespace Seagull.DataViewer {
  public class Program {
    [STAThread]
    static void Main(string[] args) {
      ServerStatelessConnection.ForceRemoteConnections = true;
      Viewer.RegistryPath = @"Software\Seagull Scientific\System\Explorer\1.0";

      Application.EnableVisualStyles();
      // WinForms requires this call before any window is created, so it precedes the splash
      // screen.
      Application.SetCompatibleTextRenderingDefault(false);

      UiHelper.AppName = BtStrings.IDS_BARTENDER_HISTORY_EXPLORER_NAME;

      if(!Viewer.IsRequiredEdition()) {
        return;
      }

      if(!SecuritySupport.HasRunPermission()) {
        return;
      }

      {
        // initialize the decimal separator
        char decimalSeparator = GeneralPreferences.DecimalSeparator;
      }

      //about dialog
      {
        Splash.Instance.Title = BtStrings.IDS_BARTENDER_HISTORY_EXPLORER_SHORTNAME;
        Splash.Instance.CollectData();
        ((AboutBase)Splash.Instance).Show();
      }

      Viewer.ParseCommandLine(args);

      Splash.Instance.LoadingProgressText = BtStrings.IDS_INITIALIZING_NETWORK;

      Viewer viewer = new Viewer(BssNetwork.Instance);
      viewer.AboutDialogClicked += AboutDialogClicked;

      // Exceptions escaping the message loop are swallowed so that the network singleton is still
      // disposed afterward.
      try {
        Application.Run(viewer);
      } catch(Exception) {}

      BssNetwork.DisposeSingleton();
    }

    static void AboutDialogClicked(object sender, EventArgs e) {
      AboutDialog ad = new AboutDialog();
      ad.Title = BtStrings.IDS_BARTENDER_HISTORY_EXPLORER_SHORTNAME;
      ad.CollectData();
      // The sender is cast to Form, so this handler only works when the event is raised by a form,
      // which then owns the modal dialog.
      ad.ShowDialog((Form)sender);
    }        
  }
}
