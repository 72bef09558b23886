using DevExpress.Xpf.LayoutControl;
using System.Runtime.CompilerServices;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	/// <summary>
	/// Description for FileFolderOptionsBaseView.
	/// </summary>
	public partial class FileFolderOptionsBaseView : LayoutGroup
	{
		/// <summary>
		/// Initializes a new instance of the FileFolderOptionsBaseView class.
		/// </summary>
		public FileFolderOptionsBaseView()
		{
			// Loads the XAML; its editors limit size to 0–1000000 K and waiting to 5–3600 seconds.
			this.InitializeComponent();
		}
	}
}
