/*
 * Code-behind for the system database maintenance user control; its constructor loads the XAML
 * layout and adds no behavior of its own.
 */
namespace Seagull.Administration.Module.SystemDb.Views {
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Editors;
    
    
    /// <summary>
    /// SystemDbMaintenanceView
    /// </summary>
    public partial class SystemDbMaintenanceView : System.Windows.Controls.UserControl {
        #region Constructor

        public SystemDbMaintenanceView() {
            this.InitializeComponent();
        }

        #endregion
	}
}
