namespace Seagull.Repository
{
    /// <summary>
    /// Chooses the items a folder listing returns.
    /// </summary>
    public interface IRepositoryFilter
    {
        bool IsMatch(RepositoryItem item);
    }

    /// <summary>
    /// Formats the information shown for a stored item.
    /// </summary>
    public interface IDocumentInformationFormatter
    {
        string GenerateDocumentInformation(RepositoryItem item);
    }
}
