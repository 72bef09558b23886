/*
 * Code-behind for the system database admin tasks user control, which only loads its XAML layout
 * when constructed.
 */
namespace Seagull.Administration.Module.SystemDb.Views {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// SystemDBAdminTasksView
    /// </summary>
    public partial class SystemDbAdminTasksView : System.Windows.Controls.UserControl {
        #region Constructor

        public SystemDbAdminTasksView() {
            this.InitializeComponent();
        }

        #endregion
	}
}
