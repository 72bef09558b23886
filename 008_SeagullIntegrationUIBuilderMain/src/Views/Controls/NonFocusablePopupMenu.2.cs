/*
 * Supplies a PopupMenu whose content is a custom bar control; when its open state changes, that
 * control only calls UpdateFromPopup and does not run the base handling.
 */
using System.Windows;
using DevExpress.Xpf.Bars;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public class NonFocusablePopupMenuBarControl : PopupMenuBarControl
    {
        public NonFocusablePopupMenuBarControl(PopupMenu menu, LinkContainerType linkContainerType)
        {
            this.Popup = menu;
            this.ContainerType = linkContainerType;
        }

        protected override void OnIsOpenChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateFromPopup();
        }

    }

    public class NonFocusablePopupMenu : PopupMenu
    {
        protected override object CreatePopupContent()
        {
            // Passes this menu and its own link container type, so the control is tied to the menu
            // that created it.
            return new NonFocusablePopupMenuBarControl(this, GetLinkContainerType());
        }
    }
}
