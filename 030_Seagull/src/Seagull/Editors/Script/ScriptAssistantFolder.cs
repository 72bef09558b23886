using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// A folder of the script assistant tree. Its items keep it as their Parent.
    /// </summary>
    public class ScriptAssistantFolder : ScriptAssistantItem, IEnumerable<ScriptAssistantItem>
    {
        private readonly List<ScriptAssistantItem> _items = new List<ScriptAssistantItem>();

        /// <summary>
        /// Like the item constructor, dots in the name become underscores.
        /// </summary>
        public ScriptAssistantFolder(string name, string insertText, string description)
            : base(name, insertText, description, ScriptAssistantItemType.Folder)
        {
        }

        /// <summary>
        /// Reads a ScriptAssistantFolder element and, in order, its child ScriptAssistantItem and
        /// ScriptAssistantFolder elements.
        /// </summary>
        public ScriptAssistantFolder(XmlNode scriptAssistantNode)
            : base(scriptAssistantNode)
        {
            foreach (XmlNode child in scriptAssistantNode.ChildNodes)
            {
                if (child.Name == "ScriptAssistantFolder")
                {
                    Add(new ScriptAssistantFolder(child));
                }
                else if (child.Name == "ScriptAssistantItem")
                {
                    Add(new ScriptAssistantItem(child));
                }
            }
        }

        public override bool IsFolder { get { return true; } }

        /// <summary>
        /// The number of direct items.
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        public void Add(ScriptAssistantItem item)
        {
            item.Parent = this;
            _items.Add(item);
        }

        public void Remove(ScriptAssistantItem item)
        {
            _items.Remove(item);
        }

        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// The direct item of that name, or null.
        /// </summary>
        public ScriptAssistantItem Find(string name)
        {
            return _items.Find(item => item.Name == name);
        }

        /// <summary>
        /// Every item below this folder that is not a folder, depth first.
        /// </summary>
        public List<ScriptAssistantItem> GetFlattenedList()
        {
            List<ScriptAssistantItem> list = new List<ScriptAssistantItem>();
            foreach (ScriptAssistantItem item in _items)
            {
                ScriptAssistantFolder folder = item as ScriptAssistantFolder;
                if (folder != null)
                {
                    list.AddRange(folder.GetFlattenedList());
                }
                else
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public IEnumerator<ScriptAssistantItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ScriptAssistantFolderType
    {
        /// <summary>
        /// An original script assistant script (ItemScript) or a custom folder (ItemFolder).
        /// </summary>
        public enum FolderType
        {
            ItemScript,
            ItemFolder
        }
    }
}
