using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Imaging;
using PrintStation.Controls.FolderNavigator.Support;
using Seagull.Librarian;
using Seagull.Librarian.Core;
using Seagull.Repository;

namespace PrintStation.Controls.FolderNavigator.Support
{
    /// <summary>
    /// FolderNode is the underlying data model for the FolderNavigator control. ViewModels are used, which allow the control to databind
    /// to an ObservableCollection of FolderNode objects.
    /// </summary>
    public class FolderNode : DependencyObject, IFolderNode
    {
        #region Public memebers
        /// <summary>
        /// This property is registered as "Name", not "DisplayName". Anything referring to it by
        /// registration name must use "Name".
        /// </summary>
        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("Name", typeof(String), typeof(FolderNode),
            new UIPropertyMetadata(""));
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(Boolean), typeof(FolderNode),
            new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(Boolean), typeof(FolderNode),
            new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowLoadingBarProperty = DependencyProperty.Register("ShowLoadingBar", typeof(Boolean), typeof(FolderNode),
            new UIPropertyMetadata(false));
        /// <summary>
        /// Has no default value. It stays null until UseDefaultImage or a caller sets it.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(BitmapSource), typeof(FolderNode),
            new UIPropertyMetadata((PropertyChangedCallback)null));
        public static readonly DependencyProperty ImagePathProperty = DependencyProperty.Register("ImagePath", typeof(string), typeof(FolderNode),
            new UIPropertyMetadata(String.Empty));

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return (bool)GetValue(IsSelectedProperty);
            }
            set
            {
                // Selecting a node expands its parent. When the parent is a FolderNode, its
                // IsExpanded setter keeps going up to the root. Bindings and XAML set dependency
                // properties without calling this wrapper, so this propagation happens only when
                // the property is assigned in code.
                SetValue(IsSelectedProperty, value);

                if (Parent != null)
                {
                    if (value)
                    {
                        Parent.IsExpanded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpanded
        {
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }
            set
            {
                // Expanding also expands the ancestors. Collapsing leaves them as they are.
                SetValue(IsExpandedProperty, value);

                if (Parent != null)
                {
                    if (value)
                    {
                        Parent.IsExpanded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the loading bar is shown.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the loading bar is shown; otherwise, <c>false</c>.
        /// </value>
        public bool ShowLoadingBar
        {
            get
            {
                return (bool)GetValue(ShowLoadingBarProperty);
            }
            set
            {
                SetValue(ShowLoadingBarProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the display image.
        /// </summary>
        /// <value>The image.</value>
        public BitmapSource Image
        {
            get
            {
                return (BitmapSource) GetValue(ImageProperty);
            }
            set
            {
                SetValue(ImageProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the display image path.
        /// </summary>
        /// <value>The image path.</value>
        public string ImagePath
        {
            get
            {
                return (string)GetValue(ImagePathProperty);
            }
            set
            {
                SetValue(ImagePathProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the name displayed.
        /// </summary>
        /// <value>The name displayed.</value>
        public string DisplayName
        {
            get
            {
                return (string)GetValue(DisplayNameProperty);
            }
            set
            {
                SetValue(DisplayNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the full path
        /// </summary>
        /// <value>The full path.</value>
        public string FullPath
        {
            // FullPath, Data and the two children flags are plain properties with no change
            // notification, so bound UI won't see later changes.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public object Data
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [children have been added].
        /// </summary>
        /// <value><c>true</c> if [children have been added]; otherwise, <c>false</c>.</value>
        public bool ChildrenPopulated
        {
            // FolderNode itself never sets or reads these flags.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [children are currently being populated].
        /// </summary>
        /// <value><c>true</c> if [children are currently being populated]; otherwise, <c>false</c>.</value>
        public bool ChildrenPopulating
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the FolderNodes that are the immediate children of this folder node
        /// </summary>
        /// <value>The children.</value>
        public ObservableCollection<IFolderNode> Children
        {
            get
            {
                // Returns the live collection. Callers add and remove children through it
                // directly.
                return _children;
            }
        }

        /// <summary>
        /// Gets the parent FolderNode.
        /// </summary>
        /// <value>The parent.</value>
        public IFolderNode Parent
        {
            get;
            // Fixed at construction. It is null for a root node.
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use default image].
        /// </summary>
        /// <value><c>true</c> if [use default image]; otherwise, <c>false</c>.</value>
        public bool UseDefaultImage
        {
            get
            {
                return _useDefaultImage;
            }
            set
            {
                // Setting the same value does nothing. Setting false clears Image, so the caller
                // must supply an image.
                if (value != _useDefaultImage)
                {
                    _useDefaultImage = value;

                    if (_useDefaultImage)
                    {
                        this.Image = ImageWorker.GetImage("PrintStation.Controls.FolderNavigator.Icons.Folder.png");
                    }
                    else
                    {
                        this.Image = null;
                    }
                }
            }
        }

        #endregion Public memebers

        #region Private fields

        /// <summary>
        /// The collection of child FolderNodes
        /// </summary>
        private ObservableCollection<IFolderNode> _children = new ObservableCollection<IFolderNode>();

        /// <summary>
        /// Indicator whether to use the default image
        /// </summary>
        private bool _useDefaultImage;

        #endregion

        #region Constructors
        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="itemName">The name of the item.</param>
        /// <param name="itemFullPath">The full path</param>
        /// <param name="item">The underlying data item.</param>
        /// <param name="parent">The parent folder node.</param>
        public FolderNode(string itemName, string itemFullPath, object item, IFolderNode parent)
        {
            this.DisplayName = itemName;
            this.FullPath = itemFullPath;
            this.Data = item;
            this.Parent = parent;
            // The field starts false, so this call always loads the folder icon.
            this.UseDefaultImage = true;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Do we contain a child by the given name.
        /// </summary>
        /// <param name="name">The name</param>
        /// <returns>true if we have a child of the given name</returns>
        public bool ContainsChild(string name)
        {
            // The lock covers only this scan.
            lock (this)
            {
                // Check our children
                foreach (FolderNode child in Children)
                {
                    // The match ignores case under the current culture, so "Labels" matches
                    // "labels".
                    if (string.Equals(child.DisplayName, name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            // If we got here, then no child items matched
            return false;
        }
        #endregion
    }   // End of FolderNode
}
