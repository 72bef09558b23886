using System;
using System.Drawing;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// The side panes of the editor window.
    /// </summary>
    public enum PanelType
    {
        ScriptNavigatorPanel,
        ScriptAssistantPanel
    }

    /// <summary>
    /// Tells which pane closed, or the new size of the document area (X is the width, Y the height).
    /// </summary>
    public class EditorPanelEventArgs : EventArgs
    {
        public EditorPanelEventArgs(PanelType panelType)
        {
            PanelType = panelType;
        }

        public EditorPanelEventArgs(Point formPanelSize)
        {
            FormPanelSize = formPanelSize;
        }

        public PanelType PanelType { get; private set; }

        public Point FormPanelSize { get; private set; }
    }
}
