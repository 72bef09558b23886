using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Seagull.IntegrationUI.Builder.Main.Views {
    /// <summary>
    /// CloudAccountSetupView
    /// </summary>
    [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class CloudAccountSetupView : UserControl, IComponentConnector {
        
        internal Button Ok;
        
        internal Button Cancel;
        
        private bool _contentLoaded;
        
        public CloudAccountSetupView() {
            this.InitializeComponent();
        }
        
        [DebuggerNonUserCode()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/IntegrationBuilder;component/views/cloudaccountsetupview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [DebuggerNonUserCode()]
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Ok = ((Button)(target));
            return;
            case 2:
            this.Cancel = ((Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
