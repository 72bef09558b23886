namespace Seagull.Editors.Script
{
    /// <summary>
    /// The scripting language of a document; folders have none.
    /// </summary>
    public enum ScriptLanguage
    {
        None,
        VBScript,
        JavaScript
    }
}
