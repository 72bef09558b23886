namespace Seagull.Data.Configuration.Interfaces
{
    using System.Collections;

    using DevExpress.Xpf.Editors.Filtering;

    /// <summary>   Gives a filter control the values of its columns and the query prompts a value can be. </summary>
    public interface IDxFilterControlPromptProvider
    {
        /// <summary>   Gets a value indicating whether query prompts can be values of the filter. </summary>
        bool SupportsPrompts { get; }

        /// <summary>   Gets or sets the clause whose value editor is being shown. </summary>
        ClauseNode CurrentClause { get; set; }

        /// <summary>   Gets the values of a column, listed in its value editor. </summary>
        /// <param name="columnName">   Name of the column. </param>
        /// <returns>   The values; null or empty when there are none. </returns>
        ICollection GetColumnValues(string columnName);

        /// <summary>   Shows the editor of query prompts. </summary>
        /// <param name="promptName">   The name of the prompt to show. </param>
        void ShowPromptEditor(string promptName);
    }
}
