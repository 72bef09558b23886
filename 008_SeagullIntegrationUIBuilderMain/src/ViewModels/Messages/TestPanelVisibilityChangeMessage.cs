namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    /// <summary>
    /// The docking state of the test panel, published by the edit page when it changes; the test
    /// page runs only while the panel is visible.
    /// </summary>
    public class TestPanelVisibilityChangeMessage
    {
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public bool IsAutoHidden { get; set; }
        public bool IsClosed { get; set; }
        public bool IsCollapsed { get; set; }
        public bool IsControlBoxVisible { get; set; }
        public bool IsHidden { get; set; }
        public bool IsVisible { get; set; }

        /// <summary>
        /// Equal when every part of the state is equal, so an unchanged state is not sent again.
        /// </summary>
        public override bool Equals(object obj)
        {
            TestPanelVisibilityChangeMessage other = obj as TestPanelVisibilityChangeMessage;
            return other != null && other.Name == Name && other.IsActive == IsActive && other.IsAutoHidden == IsAutoHidden
                && other.IsClosed == IsClosed && other.IsCollapsed == IsCollapsed && other.IsControlBoxVisible == IsControlBoxVisible
                && other.IsHidden == IsHidden && other.IsVisible == IsVisible;
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() ^ (IsVisible ? 1 : 0) ^ (IsHidden ? 2 : 0) ^ (IsClosed ? 4 : 0);
        }
    }
}
