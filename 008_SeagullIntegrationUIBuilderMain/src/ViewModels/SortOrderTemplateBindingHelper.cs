/*
 * Defines two attached properties that let any DependencyObject, such as an element inside a data
 * template, carry a selected sort order field and a sort direction. Each property is read and
 * written through its static Get and Set pair.
 */
using System.Windows;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public static class SortOrderTemplateBindingHelper
    {
        /// <summary>
        /// An object that never had this property set reports default(SortOrderField), the default
        /// given in the metadata.
        /// </summary>
        public static readonly DependencyProperty SelectedSortOrderFieldProperty =
            DependencyProperty.RegisterAttached(
            "SelectedSortOrderField",// name of the property
            typeof(SortOrderField),   // type of the property
            typeof(SortOrderTemplateBindingHelper),    // type of the containing class
            new UIPropertyMetadata(default(SortOrderField))  // default property values
            );

        public static readonly DependencyProperty SelectedSortOrderDirectionProperty =
            DependencyProperty.RegisterAttached(
            "SelectedSortOrderDirection",
            typeof(SortOrderDirection),
            typeof(SortOrderTemplateBindingHelper),
            new UIPropertyMetadata(default(SortOrderDirection))
            );

        /// <summary>
        /// The cast holds because the property is registered with type SortOrderField and a default
        /// of that type, and the setter accepts only that type.
        /// </summary>
        public static SortOrderField GetSelectedSortOrderField(DependencyObject obj)
        {
            return (SortOrderField)obj.GetValue(SelectedSortOrderFieldProperty);
        }

        public static void SetSelectedSortOrderField(DependencyObject obj, SortOrderField value)
        {
            obj.SetValue(SelectedSortOrderFieldProperty, value);
        }

        public static SortOrderDirection GetSelectedSortOrderDirection(DependencyObject obj)
        {
            return (SortOrderDirection)obj.GetValue(SelectedSortOrderDirectionProperty);
        }

        public static void SetSelectedSortOrderDirection(DependencyObject obj, SortOrderDirection value)
        {
            obj.SetValue(SelectedSortOrderDirectionProperty, value);
        }
    }
}
