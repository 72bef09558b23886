using System;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Carries the document an editor event is about (null without a controller) and whether the
    /// script is protected.
    /// </summary>
    public class ScriptEditorEventArgs : EventArgs
    {
        public ScriptEditorEventArgs(ScriptDocumentItem item, bool isProtected)
        {
            Item = item;
            IsProtected = isProtected;
        }

        public ScriptDocumentItem Item { get; private set; }

        public bool IsProtected { get; private set; }
    }

    /// <summary>
    /// The caret's 1-based line and column.
    /// </summary>
    public class EditorCaratPositionChangedEventArgs : EventArgs
    {
        public int Line { get; set; }

        public int Column { get; set; }
    }

    /// <summary>
    /// The item chosen in the script assistant.
    /// </summary>
    public class ScriptAssistantEventArgs : EventArgs
    {
        public ScriptAssistantEventArgs(ScriptAssistantItem item)
        {
            Item = item;
        }

        public ScriptAssistantItem Item { get; private set; }
    }
}
