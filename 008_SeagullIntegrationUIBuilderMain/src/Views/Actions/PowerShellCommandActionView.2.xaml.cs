using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CheckBox = System.Windows.Controls.CheckBox;
using RoutedEventArgs = System.Windows.RoutedEventArgs;
using TextEdit = DevExpress.Xpf.Editors.TextEdit;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	[GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
	public partial class PowerShellCommandActionView : UserControl, IComponentConnector {
		
		internal CheckBox checkboxWaitForCommandToComplete;
		
		internal TextEdit SaveCommandOutputErrorsToVariableTextEdit;
		
		internal TextEdit SaveCommandErrorsToVariableTextEdit;
		
		internal TextEdit SaveCommandExceptionToVariableTextEdit;
		
		private bool _contentLoaded;
		
		public PowerShellCommandActionView() {
			this.InitializeComponent();
		}
		
		[DebuggerNonUserCode()]
		public void InitializeComponent() {
			if (_contentLoaded) {
				return;
			}
			_contentLoaded = true;
			System.Uri resourceLocater = new System.Uri("/IntegrationBuilder;component/views/actions/powershellcommandactionview.xaml", System.UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocater);
		}
		

#pragma warning disable 1591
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
				this.checkboxWaitForCommandToComplete = ((System.Windows.Controls.CheckBox)(target));
				return;
			case 2:
				this.SaveCommandOutputErrorsToVariableTextEdit = ((DevExpress.Xpf.Editors.TextEdit)(target));
				return;
			case 3:
				this.SaveCommandErrorsToVariableTextEdit = ((DevExpress.Xpf.Editors.TextEdit)(target));
				return;
			case 4:
				this.SaveCommandExceptionToVariableTextEdit = ((DevExpress.Xpf.Editors.TextEdit)(target));
				return;
			}
			this._contentLoaded = true;
		}
#pragma warning restore 1591
	}
}
