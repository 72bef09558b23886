/*
 * Holds RepositoryFolder items, adding nothing to what RepositoryItemCollection gives.
 */
namespace Seagull.Repository
{
    public class RepositoryFolderCollection : RepositoryItemCollection<RepositoryFolder>
    {
    }
}
