using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class ProgressWindowView : Window, IComponentConnector
    {        
        private bool _contentLoaded;

        public ProgressWindowView()
        {
            this.InitializeComponent();
        }
        
        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            if (this.MinHeight == 0)
            {
                this.MinHeight = this.ActualHeight;
                this.MaxHeight = this.ActualHeight;
            }
            if (this.MinWidth == 0)
            {
                this.MinWidth = this.ActualWidth;
            }
        }
                
        [DebuggerNonUserCode()]
        public void InitializeComponent() {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/IntegrationBuilder;component/views/actions/printactionview/progresswindowview.xaml", System.UriKind.Relative);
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
                ((Seagull.IntegrationUI.Builder.Main.Views.Actions.ProgressWindowView)(target)).ContentRendered += new System.EventHandler(this.Window_ContentRendered);
                return;
            }
            this._contentLoaded = true;
        }
#pragma warning restore 1591
    }
}
