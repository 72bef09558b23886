/*
 * Declares two attached properties, SelectedSortOrderField and SelectedSortOrderDirection, that
 * hold a sort field and a sort direction on any DependencyObject through the usual static Get and
 * Set accessors. Both start at the default of their type and register no change callback, so they
 * only store values for bindings to read and write.
 */
using System.Windows;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
  public static class SortOrderTemplateBindingHelper
  {
    public static readonly DependencyProperty SelectedSortOrderFieldProperty =
      DependencyProperty.RegisterAttached(
      "SelectedSortOrderField",
      typeof(SortOrderField),
      typeof(SortOrderTemplateBindingHelper),
      new UIPropertyMetadata(default(SortOrderField)));

    public static SortOrderField GetSelectedSortOrderField(DependencyObject obj)
    {
      return (SortOrderField)obj.GetValue(SelectedSortOrderFieldProperty);
    }

    public static void SetSelectedSortOrderField(DependencyObject obj, SortOrderField value)
    {
      obj.SetValue(SelectedSortOrderFieldProperty, value);
    }

    /// <summary>
    /// Independent of the field property; setting one never changes the other.
    /// </summary>
    public static readonly DependencyProperty SelectedSortOrderDirectionProperty =
      DependencyProperty.RegisterAttached(
      "SelectedSortOrderDirection",
      typeof(SortOrderDirection),
      typeof(SortOrderTemplateBindingHelper),
      new UIPropertyMetadata(default(SortOrderDirection)));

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
