using System.Collections.Generic;
using System.Xml;

namespace Seagull.Editors.Script {
	/// <summary>
	/// A folder of script documents. Its items keep it as their Parent; an object's folder holds the
	/// object name and data source position that its scripts report.
	/// </summary>
	public class ScriptDocumentFolder : ScriptDocumentItem {
		private readonly List<ScriptDocumentItem> _items = new List<ScriptDocumentItem>();
		private string _objectName;
		private int? _dataSourcePosition;

		public ScriptDocumentFolder(string name, string description)
			: base(name, description, ScriptLanguage.None, false) {
			ItemType = ScriptDocumentItemType.Folder;
		}

		/// <summary>
		/// Reads a ScriptDocumentFolder element and, in order, its child ScriptDocumentItem and
		/// ScriptDocumentFolder elements.
		/// </summary>
		public ScriptDocumentFolder(XmlNode scriptDocumentNode)
			: base(scriptDocumentNode) {
			foreach (XmlNode child in scriptDocumentNode.ChildNodes) {
				if (child.Name == "ScriptDocumentFolder") {
					Add(new ScriptDocumentFolder(child));
				} else if (child.Name == "ScriptDocumentItem") {
					Add(new ScriptDocumentItem(child));
				}
			}
		}

		/// <summary>
		/// The direct items, in order.
		/// </summary>
		public IList<ScriptDocumentItem> Items {
			get { return _items.AsReadOnly(); }
		}

		/// <summary>
		/// Every item and folder below this folder, depth first.
		/// </summary>
		public IEnumerable<ScriptDocumentItem> AllScriptDocumentItems {
			get {
				foreach (ScriptDocumentItem item in _items) {
					yield return item;
					ScriptDocumentFolder folder = item as ScriptDocumentFolder;
					if (folder != null) {
						foreach (ScriptDocumentItem child in folder.AllScriptDocumentItems) {
							yield return child;
						}
					}
				}
			}
		}

		public void Add(ScriptDocumentItem item) {
			item.Parent = this;
			_items.Add(item);
		}

		public void Remove(ScriptDocumentItem item) {
			if (_items.Remove(item)) {
				item.Parent = null;
			}
		}

		/// <summary>
		/// The folder's own object name once set, else its parent's.
		/// </summary>
		public override string ObjectName {
			get { return string.IsNullOrEmpty(_objectName) ? base.ObjectName : _objectName; }
			set { _objectName = value; }
		}

		/// <summary>
		/// The folder's own data source position once set, else its parent's.
		/// </summary>
		public override int DataSourcePosition {
			get { return _dataSourcePosition ?? base.DataSourcePosition; }
			set { _dataSourcePosition = value; }
		}
	}
}
