using System.Windows.Forms;



using Seagull.Librarian.Core;



namespace Seagull.Librarian

{

  /// <summary>

  /// Wraps a standard list view item, containing an associated vault file.

  /// </summary>

  public class VaultViewItem : ListViewItem

  {

    /// <summary>

    /// Default constructor.

    /// </summary>

    public VaultViewItem()

    { }



    /// <summary>

    /// Initializes a new instance of the <see cref="VaultViewItem"/> class.

    /// </summary>

    /// <param name="item">The item.</param>

    public VaultViewItem(VaultItem item)

      : base(item.Name)

    {

      // item must not be null, since its Name was already read for the item text.
      Tag = item;

    }



    /// <summary>

    /// Initializes a new instance of the <see cref="VaultViewItem"/> class.

    /// </summary>

    /// <param name="item">The item.</param>

    /// <param name="imageIndex">Index of the image.</param>

    public VaultViewItem(VaultItem item, int imageIndex)

      : base(item.Name, imageIndex)

    {

      Tag = item;

    }



    /// <summary>

    /// Efficient method of determining if this vault item is a folder

    /// </summary>

    /// <returns><see langword="true"/> if item is a folder;

    /// otherwise, <see langword="false"/>.</returns>

    public bool IsFolder()

    {

      var vaultItem = Tag as VaultItem;

      // Anything whose Tag is not a VaultItem counts as a folder, including items made with the
      // default constructor.
      return vaultItem == null || vaultItem.IsDirectory;

    }

    /// <summary>

    /// Gets the vault item

    /// </summary>

    /// <value>The vault item.</value>

    public VaultItem VaultItem

    {
      // Null when Tag holds anything other than a VaultItem.
      get { return Tag as VaultItem; }

      set { Tag = value; }

    }

  }
}
