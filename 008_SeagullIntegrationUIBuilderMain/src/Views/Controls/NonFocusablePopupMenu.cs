using DevExpress.Xpf.Bars;
using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	/// <summary>
	/// Derived from the source code for PopupMenuBarControl with the following changes:
	///  Do not implement IPopupMenuKeyboardHandler so that the PopupMenu doesn't receive
	///    focus.  If it receives focus, then menus and popups launched from it won't
	///    position correctly on first launch.
	/// </summary>
	public class NonFocusablePopupMenuBarControl : PopupMenuBarControl
	{
		/// <summary>
		/// Ties this bar control to the menu that owns it and to that menu's container type.
		/// </summary>
		public NonFocusablePopupMenuBarControl(PopupMenu menu, LinkContainerType linkContainerType)
		{
			this.Popup = menu;
			this.ContainerType = linkContainerType;
		}

		/// <summary>
		/// The base implementation is not called; only UpdateFromPopup runs when the open state
		/// changes.
		/// </summary>
		protected override void OnIsOpenChanged(DependencyPropertyChangedEventArgs e)
		{
			UpdateFromPopup();
		}
    }

	/// <summary>
	/// Derived from the source code for PopupMenu.cs with the following changes:
	/// - method CreatePopupContent returns a NonFocusablePopupMenuBarControl, instead of a PopupMenuBarControl
	/// </summary>
	public class NonFocusablePopupMenu : PopupMenu
	{
		protected override object CreatePopupContent()
		{
			return new NonFocusablePopupMenuBarControl(this, this.GetLinkContainerType());
		}
	}
}
