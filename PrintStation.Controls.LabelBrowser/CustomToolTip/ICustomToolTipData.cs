using System.Windows;

namespace PrintStation.Controls.CustomToolTip
{
    /// <summary>
    /// An item with its own tool tip look: the dictionary holds a DataTemplate keyed
    /// "ToolTipTemplate" that shows the item.
    /// </summary>
    public interface ICustomToolTipData
    {
        ResourceDictionary CustomToolTipResourceDictionary { get; set; }
    }
}
