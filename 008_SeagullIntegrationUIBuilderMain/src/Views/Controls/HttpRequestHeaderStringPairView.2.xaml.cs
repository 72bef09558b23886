/*
 * Handles combo box edits in a string-pair grid so that values the user types become selectable
 * items in the editor's own list. Two pairs of handlers serve two kinds of list: one holds header
 * properties and the other holds plain observable strings. The ProcessNewValue handlers add the
 * typed display text straight away. The EditValueChanged handlers add the new value only when no
 * existing item already carries the same string.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for HttpRequestHeaderStringPairView.xaml
    /// </summary>
    public partial class HttpRequestHeaderStringPairView : StringPairViewBase
    {

        #region Constructors

        public HttpRequestHeaderStringPairView()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        private void HttpRequestHeaderItem_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            var editor = sender as ComboBoxEdit;
            if (editor == null) { return; }

            var list = (editor.ItemsSource as HttpRequestHeaderPropertiesCollection);
            // Entries from typed text get a true flag, while values added on edit-value change get
            // false.
            list.Add(new HttpRequestHeaderProperties(e.DisplayText, true));
        }

        private void HttpRequestHeaderItem_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var editor = sender as ComboBoxEdit;
            // Null values are ignored; any other value must be a string, or the cast throws.
            if (editor == null || e.NewValue == null) { return; }

            var newString = (string)e.NewValue;

            var list = (editor.ItemsSource as HttpRequestHeaderPropertiesCollection);
            if (list == null) { return; }

            // The comparison is exact and case-sensitive, so "Accept" and "accept" would both be
            // kept.
            if (list.Any(item => item.HttpRequestHeader == newString)) { return; }

            list.Add(new HttpRequestHeaderProperties(newString, false));
        }

        private void ConnectionItem_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            var editor = sender as ComboBoxEdit;
            if (editor == null) { return; }

            var list = (editor.ItemsSource as System.Collections.ObjectModel.ObservableCollection<ObservableString>);
            list.Add(new ObservableString(e.DisplayText));
        }

        private void ConnectionItem_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var editor = sender as ComboBoxEdit;
            if (editor == null || e.NewValue == null) { return; }

            var newString = (string)e.NewValue;

            var list = (editor.ItemsSource as System.Collections.ObjectModel.ObservableCollection<ObservableString>);
            // The same duplicate check as for headers, here matched against StringValue.
            if (list.Any(item => item.StringValue == newString)) { return; }

            list.Add(new ObservableString(newString));
        }

        #endregion
    }
}
