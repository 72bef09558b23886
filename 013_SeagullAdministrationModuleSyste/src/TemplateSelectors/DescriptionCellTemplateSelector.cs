/*
 * Picks the DataTemplate for a DevExpress grid description cell from the type of the row object. A
 * SystemDbSizeItem that has child Items gets the no-color template, one without children gets the
 * with-color template, and a SystemDbSizeCategory gets the category template. Each template is
 * looked up by key through the container's resources.
 */
namespace Seagull.Administration.Module.SystemDb.TemplateSelectors {
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Grid;
    using Seagull.Administration.Module.SystemDb.ViewModels;

    [Localizable(false)]
    class DescriptionCellTemplateSelector : DataTemplateSelector  {
        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            var data = item as GridCellData;
            var element = container as FrameworkElement;

            if (data != null && element != null) {
                var gridItemRow = data.RowData.Row as SystemDbSizeItem;
                if(gridItemRow != null) {
                    if (gridItemRow.Items.Any()) 
                        return (DataTemplate)element.FindResource("DescriptionCellTemplateNoColor");
                    
                    return (DataTemplate)element.FindResource("DescriptionCellTemplateWithColor");
                }

                var gridRow = data.RowData.Row as SystemDbSizeCategory;
                if (gridRow != null) {
                    return (DataTemplate)element.FindResource("DescriptionCellCategoryTemplate");
                }
                
            }
            // Anything else, such as a null item or container or an unrecognised row type, falls
            // back to the default selection.
            return base.SelectTemplate(item, container);
        }
    }
}
