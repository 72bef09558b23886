using System;
using System.Windows;
using System.Windows.Controls;

namespace PrintStation.Controls.BreadCrumbControl
{
    /// <summary>
    /// Shows the folders from a root down to the current folder as a row of buttons; clicking one
    /// raises Clicked with that folder's path.
    /// </summary>
    public class BreadCrumbControl : UserControl
    {
        private static readonly char[] Separators = { '\\', '/' };
        private readonly StackPanel _panel = new StackPanel { Orientation = Orientation.Horizontal };

        public BreadCrumbControl()
        {
            Content = _panel;
        }

        public event EventHandler<BreadCrumbEventArgs> Clicked;

        /// <summary>
        /// The text shown for the root folder.
        /// </summary>
        public string RootName { get; set; }

        public string RootPath { get; set; }

        /// <summary>
        /// Shows the root and each folder below it down to the path. A path that is not under
        /// RootPath (compared ignoring case) is shown as one crumb.
        /// </summary>
        public void SetPath(string path)
        {
            _panel.Children.Clear();
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            string root = (RootPath ?? string.Empty).TrimEnd(Separators);
            if (root.Length == 0 || !path.StartsWith(root, StringComparison.CurrentCultureIgnoreCase))
            {
                AddCrumb(path, path);
                return;
            }

            AddCrumb(string.IsNullOrEmpty(RootName) ? root : RootName, RootPath);
            int start = root.Length;
            for (int i = root.Length; i <= path.Length; i++)
            {
                if (i == path.Length || Array.IndexOf(Separators, path[i]) >= 0)
                {
                    if (i > start)
                    {
                        AddCrumb(path.Substring(start, i - start), path.Substring(0, i));
                    }
                    start = i + 1;
                }
            }
        }

        private void AddCrumb(string name, string path)
        {
            if (_panel.Children.Count > 0)
            {
                _panel.Children.Add(new TextBlock { Text = ">", Margin = new Thickness(2, 0, 2, 0), VerticalAlignment = VerticalAlignment.Center });
            }

            Button crumb = new Button { Content = name, Padding = new Thickness(4, 0, 4, 0) };
            crumb.Click += delegate
            {
                EventHandler<BreadCrumbEventArgs> clicked = Clicked;
                if (clicked != null)
                {
                    clicked(this, new BreadCrumbEventArgs(path));
                }
            };
            _panel.Children.Add(crumb);
        }
    }
}
