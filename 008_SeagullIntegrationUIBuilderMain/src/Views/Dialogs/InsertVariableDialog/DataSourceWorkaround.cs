using System.Windows;
using DevExpress.Xpf.Grid;

namespace Seagull.IntegrationUI.Builder.Main.Views.Dialogs.InsertVariableDialog
{
    /// <summary>
    /// Attached property that hands a bound list to a grid as its ItemsSource. Each new value
    /// replaces the grid's ItemsSource.
    /// </summary>
    public static class DataSourceWorkaround
    {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.RegisterAttached("DataSource", typeof(object), typeof(DataSourceWorkaround), new PropertyMetadata(null, OnDataSourceChanged));

        public static object GetDataSource(DependencyObject element)
        {
            return element.GetValue(DataSourceProperty);
        }

        public static void SetDataSource(DependencyObject element, object value)
        {
            element.SetValue(DataSourceProperty, value);
        }

        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dataControl = d as DataControlBase;
            if (dataControl != null)
            {
                dataControl.ItemsSource = e.NewValue;
            }
        }
    }
}
