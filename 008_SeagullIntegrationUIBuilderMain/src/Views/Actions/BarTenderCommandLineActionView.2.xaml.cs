using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class BarTenderCommandLineActionView : System.Windows.Controls.UserControl, IComponentConnector
    {
        internal DevExpress.Xpf.LayoutControl.LayoutGroup CommandLineOptionsGroup;

        internal DevExpress.Xpf.Editors.TextEdit CommandLineStringTextEdit;

        private bool _contentLoaded;

        public BarTenderCommandLineActionView()
        {
            this.InitializeComponent();
        }
        
        [DebuggerNonUserCode()]
        public void InitializeComponent() {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/IntegrationBuilder;component/views/actions/bartendercommandlineactionview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

#pragma warning disable 1591
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0"), DebuggerNonUserCode()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode()]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
            case 1:
                this.CommandLineOptionsGroup = ((DevExpress.Xpf.LayoutControl.LayoutGroup)(target));
                return;
            case 2:
                this.CommandLineStringTextEdit = ((DevExpress.Xpf.Editors.TextEdit)(target));
                return;
            }
            this._contentLoaded = true;
        }
#pragma warning restore 1591
    }
}
