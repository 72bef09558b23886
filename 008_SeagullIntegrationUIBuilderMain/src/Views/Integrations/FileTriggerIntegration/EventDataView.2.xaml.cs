using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.FileTriggerIntegration
{
    /// <summary>
    ///     Interaction logic for EventDataView.xaml
    /// </summary>
	[GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
	public partial class EventDataView : UserControl, IComponentConnector {
		
		private bool _contentLoaded;
		
		public EventDataView() {
			this.InitializeComponent();
		}
		
		[DebuggerNonUserCode()]
		public void InitializeComponent() {
			if (_contentLoaded) {
				return;
			}
			_contentLoaded = true;
			System.Uri resourceLocater = new System.Uri("/IntegrationBuilder;component/views/integrations/filetriggerintegration/eventdataview.xa" +
					"ml", System.UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocater);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target) {
			this._contentLoaded = true;
		}
	}
}
