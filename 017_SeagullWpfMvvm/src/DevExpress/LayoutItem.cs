namespace Seagull.Wpf.DevExpress
{
    /// <summary>
    /// The suite's own layout item: a DevExpress layout item (a labelled content) of its own type,
    /// so that views can tell it apart.
    /// </summary>
    public class LayoutItem : global::DevExpress.Xpf.LayoutControl.LayoutItem
    {
    }
}
