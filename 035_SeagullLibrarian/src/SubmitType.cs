namespace Seagull.Librarian
{
    /// <summary>
    /// How RepositoryClientSupport.Submit stores a vault file.
    /// </summary>
    public enum SubmitType
    {
        /// <summary>Check the file in as a new revision.</summary>
        Revision,

        /// <summary>Keep the file checked out and save it as a draft.</summary>
        Draft,

        /// <summary>Ask the user, while the vault settings say so; else save a draft.</summary>
        Prompt
    }

    /// <summary>
    /// The revision the user chose to open when the head revision is not published.
    /// </summary>
    public enum SelectRevisionResult
    {
        Published,
        Latest,
        Cancel
    }

    /// <summary>
    /// What the user chose to do with a file that another user deleted from the vault.
    /// </summary>
    public enum FileDeletedResult
    {
        UndeleteAndSave,
        SaveAs,
        Cancel
    }
}
