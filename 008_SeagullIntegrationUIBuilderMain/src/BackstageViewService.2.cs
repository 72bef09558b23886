/*
 * Closes the ribbon's application menu on request through IBackstageViewService, acting on the
 * object the service is attached to.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using Seagull.IntegrationUI.Builder.Main;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using BtResources = BtSystem.UI.Properties.Resources;
using Seagull.IntegrationUI.Management;

namespace Seagull.IntegrationUI.Builder.Main
{
    public class BackstageViewService : ServiceBase, IBackstageViewService
    {
        #region IBackstageViewService Members

        public void Close()
        {
            // The type check keeps the cast from throwing when the host is not a RibbonControl;
            // for any other host, Close does nothing.
            if (this.AssociatedObject is RibbonControl)
                ((RibbonControl)this.AssociatedObject).CloseApplicationMenu();
        }
        #endregion     
    }
}
