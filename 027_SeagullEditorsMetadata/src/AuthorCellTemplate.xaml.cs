/*
 * Shows a semicolon-separated author string as a list of removable entries, with a text box for
 * adding new ones. The Authors property binds two-way by default, and each change re-parses the
 * string into _authors, which is the collection the list box shows. Adding or removing an entry
 * first edits _authors and then writes the joined string back through Authors. That write fires
 * the callback again, which rebuilds the list from the new string.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Editors;

namespace Seagull.Editors.Metadata
{
    public partial class AuthorCellTemplate : UserControl
    {
        //=====================================================================
        public static readonly DependencyProperty AuthorsProperty =
            DependencyProperty.Register("Authors", typeof(string), typeof(AuthorCellTemplate),
                    new FrameworkPropertyMetadata(string.Empty,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                        new PropertyChangedCallback(OnAuthorsPropertyChanged)));

        //=====================================================================
        private ObservableCollection<string> _authors = new ObservableCollection<string>();
        //=====================================================================
        public AuthorCellTemplate()
        {
            InitializeComponent();
        }

        //=====================================================================
        // when changed from Grid side, update pillboxes
        private static void OnAuthorsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AuthorCellTemplate uc = d as AuthorCellTemplate;
            uc.ToAuthorsListArray(e.NewValue as string);
        }

        //=====================================================================
        public string Authors
        {
            get { return (string)GetValue(AuthorsProperty); }
            set { SetValue(AuthorsProperty, value); }
        }

        //=====================================================================
        // turn Authors string into a list
        public void ToAuthorsListArray(string authorList)
        {
            // _authors is cleared in place rather than replaced, because the list box holds this
            // exact instance as its DataContext; a new collection would leave the list showing
            // stale items.
            _authors.Clear();
            if (!string.IsNullOrEmpty(authorList))
            {
                // Empty pieces are dropped, but spaces are kept: "Ann;;Bob; Cy" gives Ann, Bob and
                // " Cy", and "Ann;Ann" keeps both copies.
                string[] authors = authorList.Split(';');
                foreach (string author in authors)
                {
                    if (!string.IsNullOrEmpty(author))
                    {
                        _authors.Add(author);
                    }
                }
            }
        }

        //=====================================================================
        // turn pillboxes into an Authors string
        public string ToAuthorsListString()
        {
            // This reverses ToAuthorsListArray: entries are joined with ';' and nothing comes
            // before the first one, so [Ann, Bob] gives "Ann;Bob" and an empty list gives an empty
            // string.
            StringBuilder builder = new StringBuilder();
            foreach (string author in _authors)
            {
                if (builder.Length > 0)
                {
                    builder.Append(";");
                }
                builder.Append(author);
            }
            return builder.ToString();
        }

        //=====================================================================
        private void DoAddAuthor()
        {
            string newAuthor = authorTextBox.Text;
            if (string.IsNullOrEmpty(newAuthor))
            {
                return;
            }
            // Text equal to the hint "Add an author", in any letter case, is ignored and left in
            // the box instead of being added.
            if (string.Compare(newAuthor, "Add an author", true) == 0)
            {
                return;
            }
            // The duplicate check is exact and case-sensitive, so "ann" is added next to "Ann". A
            // typed "Ann;Bob" is added as one entry, then split into two when the Authors write
            // re-parses the string.
            if (!_authors.Contains(newAuthor))
            {
                _authors.Add(newAuthor);
                this.Authors = this.ToAuthorsListString();
            }
            authorTextBox.Text = string.Empty;
        }

        //=====================================================================
        private void ListBox_Loaded(object sender, RoutedEventArgs e)
        {
            listBox.DataContext = _authors;
        }

        //=====================================================================
        private void authorTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            DoAddAuthor();
        }

        //=====================================================================
        private void authorTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DoAddAuthor();
                authorTextBox.Text = string.Empty;
                e.Handled = true;
            }
        }

        //=====================================================================
        private void ItemRemoveButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (button == null)
            {
                return; // shouldn't happen
            }
            // The clicked button's Tag is taken as the author to remove; a Tag that is not a
            // string, or not in the list, changes nothing.
            if (_authors.Contains(button.Tag as string))
            {
                // Remove drops only the first match, so if parsing produced two copies of a name,
                // one copy stays.
                _authors.Remove(button.Tag as string);
                this.Authors = this.ToAuthorsListString();
            }
        }

    }
}
