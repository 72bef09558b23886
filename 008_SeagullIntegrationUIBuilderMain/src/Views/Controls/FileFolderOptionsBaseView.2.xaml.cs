using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.LayoutControl;
using GridColumn = DevExpress.Xpf.Grid.GridColumn;
using RoutedEventArgs = System.Windows.RoutedEventArgs;
using SpinEdit = DevExpress.Xpf.Editors.SpinEdit;
using TableView = DevExpress.Xpf.Grid.TableView;
using Uri = System.Uri;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls {
    
    
    /// <summary>
    /// FileFolderOptionsBaseView
    /// </summary>
    [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class FileFolderOptionsBaseView : LayoutGroup, IComponentConnector {
        
        internal ComboBoxEditEx ScanFolderComboBoxEdit;
        
        internal SpinEdit DetectedFileMinimumSizeSpinEdit;
        
        internal SpinEdit LockedFileTimeoutSecondsSpinEdit;
        
        private bool _contentLoaded;
        
        public FileFolderOptionsBaseView() {
            this.InitializeComponent();
        }
        
        [DebuggerNonUserCode()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/IntegrationBuilder;component/views/controls/filefolderoptionsbaseview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0"), DebuggerNonUserCode()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [DebuggerNonUserCode()]
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.ScanFolderComboBoxEdit = ((ComboBoxEditEx)(target));
            return;
            case 2:
            this.DetectedFileMinimumSizeSpinEdit = ((SpinEdit)(target));
            return;
            case 3:
            this.LockedFileTimeoutSecondsSpinEdit = ((SpinEdit)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
