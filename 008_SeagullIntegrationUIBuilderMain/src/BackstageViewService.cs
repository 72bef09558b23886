using System.Windows;
using DevExpress.Xpf.Ribbon;
using DevExpress.Mvvm.UI;

namespace Seagull.IntegrationUI.Builder.Main
{
    /// <summary>
    /// Represents the Backstage View service class that provides the actions to manage it.
    /// </summary>
    public class BackstageViewService : ServiceBase, IBackstageViewService
    {
        /// <summary>
        /// This does nothing unless the service is attached to a RibbonControl.
        /// </summary>
        public void Close()
        {
            if (AssociatedObject is RibbonControl)
            {
                ((RibbonControl)AssociatedObject).CloseApplicationMenu();
            }
        }
    }
}
