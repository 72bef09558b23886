/*
 * Code-behind for a string-pair editor whose DevExpress combo boxes accept values that are not yet
 * in their lists. Typed text is appended to the bound item collection so it becomes a selectable
 * entry. Two collection kinds are handled: a header collection of HttpRequestHeaderProperties and
 * a plain ObservableCollection of ObservableString.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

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
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Adds the typed text as a header entry with the flag set to true. The EditValueChanged
        /// path below adds entries with false, and that flag is the only difference between the two
        /// paths.
        /// </summary>
        private void HttpRequestHeaderItem_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            ComboBoxEdit comboBoxEdit = sender as ComboBoxEdit;
            if (comboBoxEdit == null)
            {
                return;
            }

            HttpRequestHeaderPropertiesCollection itemsSource = comboBoxEdit.ItemsSource as HttpRequestHeaderPropertiesCollection;
            itemsSource.Add(new HttpRequestHeaderProperties(e.DisplayText, true));
        }

        /// <summary>
        /// Ignores a null value, a sender that is not a ComboBoxEdit, or an items source of any
        /// other collection type.
        /// </summary>
        private void HttpRequestHeaderItem_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            ComboBoxEdit comboBoxEdit = sender as ComboBoxEdit;
            if (comboBoxEdit == null || e.NewValue == null)
            {
                return;
            }

            string newString = (string)e.NewValue;
            HttpRequestHeaderPropertiesCollection itemsSource = comboBoxEdit.ItemsSource as HttpRequestHeaderPropertiesCollection;

            if (itemsSource == null)
            {
                return;
            }

            // After ProcessNewValue has added a typed header, the same string arrives here, finds
            // that entry and is not added twice. The comparison is case-sensitive, so "Accept" and
            // "accept" are kept as separate entries.
            if (itemsSource.Any(item => item.HttpRequestHeader == newString) == false)
            {
                itemsSource.Add(new HttpRequestHeaderProperties(newString, false));
            }
        }

        /// <summary>
        /// Same as the header version, but stores the typed text as an ObservableString.
        /// </summary>
        private void ConnectionItem_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            ComboBoxEdit comboBoxEdit = sender as ComboBoxEdit;
            if (comboBoxEdit == null)
            {
                return;
            }

            ObservableCollection<ObservableString> itemsSource = comboBoxEdit.ItemsSource as ObservableCollection<ObservableString>;
            itemsSource.Add(new ObservableString(e.DisplayText));
        }

        private void ConnectionItem_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            ComboBoxEdit comboBoxEdit = sender as ComboBoxEdit;
            if (comboBoxEdit == null || e.NewValue == null)
            {
                return;
            }

            string newString = (string)e.NewValue;
            ObservableCollection<ObservableString> itemsSource = comboBoxEdit.ItemsSource as ObservableCollection<ObservableString>;

            // Entries are matched on StringValue, so a value already added by
            // ConnectionItem_ProcessNewValue is not duplicated.
            if (itemsSource.Any(item => item.StringValue == newString) == false)
            {
                itemsSource.Add(new ObservableString(newString));
            }
        }
        #endregion Methods
    }
}
