using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Seagull.Editors.Script {
	public class ScriptDocumentItem {
		private string _code;

		///<summary>
		///The full hierarchical path from the root of the item, ending with the item's display name.
		///</summary>
		public string Name { get; set; }

		///<summary>
		///The user-settable description of the item. May be empty.
		///</summary>
		public string Description { get; set; }

		/// <summary>
		/// The code text of the ScriptDocumentItem.
		/// </summary>
		public string Code {
			get {
				return _code;
			}
			set {
				_code = value;
				// The caret and its anchor move to the end of the new text, for example 12 for
				// "MsgBox(1234)". The value must not be null, because its Length is read here.
				CaretAnchor = CaretPosition = Code.Length;
			}
		}

		public int CaretPosition { get; set; }

		public int CaretAnchor { get; set; }

		public int HorizontalScrollPosition { get; set; }

		public int VerticalScrollPosition { get; set; }

		/// <summary>
		/// The ScriptDocumentItem code wrapped in a script event function
		/// (if the item is a single-line script).
		/// </summary>
		public string DressedCode {
			get {
				if (!IsDressed) {
					return Code;
				} else {
					StringBuilder dressedCode = new StringBuilder();
					ScriptLanguage language = Language;

					// Only VBScript is wrapped; any other language returns Code unchanged even
					// when IsDressed is set. Line breaks are a bare "\r". For Name "OnPrint" and
					// Code "x = 1" the result is "Sub OnPrint()\rx = 1\rEnd Sub\r", and for empty
					// code it is "Sub OnPrint()\rEnd Sub\r". Only Name is used, not the full
					// dotted name.
					switch (language) {
						// Start with the event name and function opening.
						case ScriptLanguage.VBScript: {
								dressedCode.Append("Sub ");
								dressedCode.Append(Name);
								dressedCode.Append("()\r");

								// Add the code, if there is any.
								if (!string.IsNullOrEmpty(Code)) {
									dressedCode.Append(Code);

									// Add a line break after the code.
									dressedCode.Append("\r");
								}

								// Add the function closing.
								dressedCode.Append("End Sub\r");
							}
							break;
						default:
							dressedCode.Append(Code);
							break;
					}
					return dressedCode.ToString();
				}
			}
		}

		///<summary>
		///The code text of the item as loaded.
		///</summary>
		public string OriginalCode { get; set; }

		///<summary>
		///A flag indicating whether or not the script is writable. An item is also read-only when its parent is.
		///</summary>
		public virtual bool ReadOnly {
			get {
				if (Parent == null) {
					return _isReadOnly;
				} else {
					// The effective value is this item's flag ORed with every ancestor's. Setting
					// false therefore does not make an item writable while any ancestor is
					// read-only.
					return (Parent.ReadOnly || _isReadOnly);
				}
			}
			// This stores only the local flag and leaves ancestors unchanged.
			set {
				_isReadOnly = value;
			}
		}

		internal bool _isReadOnly;

		///<summary>
		///A flag indicating whether or not the script has been changed.
		///</summary>
		public bool IsModified { get; set; }

		public bool HasChanged { get; set; }

		/// <summary>
		/// Both IsItem and IsFolder can be true at once, because ItemType is a flag set.
		/// </summary>
		public bool IsItem {
			get { return (ItemType & ScriptDocumentItemType.Item) == ScriptDocumentItemType.Item; }
		}

		public bool IsFolder {
			get { return (ItemType & ScriptDocumentItemType.Folder) == ScriptDocumentItemType.Folder; }
		}

		///<summary>
		///A flag indicating whether or not the item is selectable.
		///</summary>
		public bool IsSelectable { get; set; }

		///<summary>
		///A flag indicating whether or not the item is a single-line script wrapped in a full script event
		///and event function.
		///</summary>
		public bool IsDressed { get; set; }

		public bool IsExpression { get; set; }

		///<summary>
		///Specifies the DataSource that is being used when saving the current script.
		///</summary>
		public string ShareName { get; set; }

		/// <summary>
		/// The item's QueryPrompt when it is a QueryPrompt
		/// </summary>
		public string QueryPromptName { get; set; }

		///<summary>
		///The scripting language of the item.
		///</summary>
		public ScriptLanguage Language { get; set; }

		/// <summary>
		/// The type(s) of the item.
		/// </summary>
		public ScriptDocumentItemType ItemType { get; set; }

		///<summary>
		///Reported by the item's parent, if any.
		///</summary>
		public virtual int DataSourcePosition {
			get {
				// With no parent, reads return 0 and writes are discarded. The value lives only on
				// the parent chain.
				if (Parent != null) {
					return Parent.DataSourcePosition;
				} else {
					return 0;
				}
			}
			set {
				if (Parent != null) {
					Parent.DataSourcePosition = value;
				}
			}
		}

		/// <summary>
		/// Specifies the GUID of the DataSource associated to the script
		/// </summary>
		public Guid DataSourceGuid { get; set; }

		///<summary>
		///Reported by the item's parent, if any.
		///</summary>
		public virtual string ObjectName {
			get {
				// With no parent, reads return an empty string and writes are discarded.
				if (Parent != null) {
					return Parent.ObjectName;
				} else {
					return string.Empty;
				}
			}
			set {
				if (Parent != null) {
					Parent.ObjectName = value;
				}
			}
		}

		/// <summary>
		/// The icon type for the item.
		/// </summary>
		public ScriptDocumentItemIconType IconType { get; set; }

		/// <summary>
		/// Specifies if the item is an original ScriptAssistant script (ItemScript), or
		/// a custom folder (ItemFolder).
		/// </summary>
		public ScriptAssistantFolderType.FolderType ScriptAssistantFolderType { get; set; }

		///<summary>
		///The item's parent folder.
		///</summary>
		public ScriptDocumentFolder Parent { get; set; }

		///<summary>
		///A unique ID assigned when the ScriptDocumentItem is created.
		///</summary>
		public Guid ID { get; protected set; }

		/// <summary>
		/// Flag signifying that there are syntax errors in the script.
		/// </summary>
		public virtual bool HasErrors { get; set; }

		public List<ScriptDocumentFolder> ParentHierarchy {
			get {
				List<ScriptDocumentFolder> parentList = new List<ScriptDocumentFolder>();
				// The parent chain must not loop, or this never ends. The list is rebuilt on every
				// read.
				for (ScriptDocumentFolder parent = Parent; parent != null; parent = parent.Parent) {
					parentList.Add(parent);
				}

				// After the reverse, the root comes first and the immediate parent last.
				parentList.Reverse();
				return parentList;
			}
		}

		public ScriptDocumentItem() {
			Initialize();
		}

		public ScriptDocumentItem(string name, string description, ScriptLanguage language, bool isDressed) {
			Initialize();
			Name = name;
			Description = description;
			Language = language;
			IsDressed = isDressed;
		}

		/// <summary>
		/// Initializes a new instance of a ScriptDocumentItem from an XML string.
		/// </summary>
		/// <param name="xmlData">An xml string serialized from a ScriptDocumentItem.</param>
		public ScriptDocumentItem(string xmlData) {
			// Initialize the item.
			Initialize();

			// Create the XmlDocument object from the data string.
			XmlDocument doc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities the text refers
			// to.
			doc.XmlResolver = null;
			doc.LoadXml(xmlData);

			// Check the XML root is a ScriptDocumentItem or a ScriptDocumentFolder.
			XmlNode scriptDocumentNode = doc.SelectSingleNode("ScriptDocumentItem");
			// Root lookup is case-sensitive. If neither root element exists, a null node reaches
			// ParseXmlNode and it throws NullReferenceException.
			if (scriptDocumentNode == null) {
				// No node for ScriptDocumentItem.  Look for ScriptDocumentFolder
				scriptDocumentNode = doc.SelectSingleNode("ScriptDocumentFolder");
				ItemType = ScriptDocumentItemType.Folder;
			}

			// Parse out the root node.
			ParseXmlNode(scriptDocumentNode);
		}

		/// <summary>
		/// Initializes a new instance of a ScriptDocumentItem from an XmlNode object.
		/// </summary>
		/// <param name="scriptDocumentNode">The root node of a ScriptDocumentItem XML element.</param>
		public ScriptDocumentItem(XmlNode scriptDocumentNode) {
			// Confirm data is passed in.
			if (scriptDocumentNode == null) {
				throw new ArgumentNullException("scriptAssistantNode");
			}

			// Set local variables.
			Code = string.Empty;
			IsModified = false;
			ID = Guid.NewGuid();
			// This constructor skips Initialize, so ItemType starts at 0 and ends up holding just
			// this flag until ParseXmlNode overwrites it.
			switch (scriptDocumentNode.Name.ToLower()) {
				case "scriptdocumentitem":
					ItemType = ItemType | ScriptDocumentItemType.Item;
					break;
				case "scriptdocumentfolder":
					ItemType = ItemType | ScriptDocumentItemType.Folder;
					break;
			}

			// Parse out the XmlNode.
			ParseXmlNode(scriptDocumentNode);
		}

		/// <summary>
		/// Initializes the item.
		/// </summary>
		private void Initialize() {
			Code = string.Empty;
			IsSelectable = true;
			IsModified = false;
			HasChanged = false;
			ReadOnly = false;
			HasErrors = false;
			Language = ScriptLanguage.VBScript;
			// On a new instance ItemType is still 0, so this leaves just Item.
			ItemType = ItemType | ScriptDocumentItemType.Item;
			ID = Guid.NewGuid();
			DataSourceGuid = Guid.Empty;
		}

		/// <summary>
		/// Parses out an XmlNode and sets the script document item properties.
		/// </summary>
		/// <param name="node">The node to parse.</param>
		private void ParseXmlNode(XmlNode node) {
			// The element name is compared case-insensitively, unlike the XPath lookups that
			// follow, which are case-sensitive.
			bool isFolder = node.Name.ToLower() == "scriptdocumentfolder";

			// Get the item name.
			XmlNode nameNode = node.SelectSingleNode("Name");
			if (nameNode == null) {
				throw new XmlException("Must contain Name node");
			} else {
				// Dots become underscores because GetFullName joins levels with "."; a loaded name
				// such as "a.b" would otherwise read as an extra level. It is stored as "a_b".
				Name = nameNode.InnerText.Replace('.', '_');
			}

			// Get the item description.
			XmlNode descriptionNode = node.SelectSingleNode("Description");
			if (descriptionNode == null) {
				throw new XmlException("Must contain Description node");
			} else {
				Description = descriptionNode.InnerText;
			}

			// Get the scripting language.
			// Note: Applies only to items, not folders.
			XmlNode languageNode = node.SelectSingleNode("Language");
			// Folders always get ScriptLanguage.None. Items must name "vbscript" or "javascript"
			// (any case), otherwise they throw.
			if (isFolder) {
				Language = ScriptLanguage.None;
			} else if (languageNode == null || string.IsNullOrEmpty(languageNode.InnerText)) {
				throw new XmlException("Must contain Language node");
			} else {
				switch (languageNode.InnerText.ToLower()) {
					case "vbscript":
						Language = ScriptLanguage.VBScript;
						break;
					case "javascript":
						Language = ScriptLanguage.JavaScript;
						break;
					default:
						throw new XmlException("Unrecognized script language");
				}
			}

			// Get the IsDressed flag.
			// Note: Applies only for items, not folders.
			if (isFolder) {
				IsDressed = false;
			} else {
				IsDressed = GetBoolXmlNode(node, "IsDressed");
			}

			// Get the IsSelectable flag.
			// Note: Applies only for items, not folders.
			if (isFolder) {
				IsSelectable = false;
			} else {
				IsSelectable = GetBoolXmlNode(node, "IsSelectable");
			}

			// Get the ReadOnly flag.
			ReadOnly = GetBoolXmlNode(node, "ReadOnly");

			// Get the HasErrors flag.
			HasErrors = GetBoolXmlNode(node, "HasErrors");

			// Get the script code.
			// Note: Applies only for items, not folders.
			if (isFolder) {
				OriginalCode = string.Empty;
				Code = string.Empty;
			} else {
				XmlNode codeNode = node.SelectSingleNode("Code");
				// A missing or empty Code node leaves both Code and OriginalCode empty, never
				// null. Together they serve as the baseline for comparing edits.
				if (codeNode == null || string.IsNullOrEmpty(codeNode.InnerText)) {
					OriginalCode = string.Empty;
					Code = string.Empty;
				} else {
					OriginalCode = codeNode.InnerText;
					Code = codeNode.InnerText;
				}
			}

			// Parse out the icon type. Defaults to Folder.
			XmlNode iconTypeNode = node.SelectSingleNode("IconType");
			if (iconTypeNode == null || string.IsNullOrEmpty(iconTypeNode.InnerText)) {
				IconType = ScriptDocumentItemIconType.Folder;
			} else {
				IconType = IconTypeFromString(iconTypeNode.InnerText);
			}

			// Parse out the item type.
			XmlNode itemTypeNode = node.SelectSingleNode("ItemType");
			// This replaces the whole ItemType, including the flag the constructor set from the
			// root element's name. With no ItemType node the result is Item only, even for a
			// folder element.
			if (itemTypeNode == null || string.IsNullOrEmpty(itemTypeNode.InnerText)) {
				ItemType = ScriptDocumentItemType.Item;
			} else {
				ItemType = ItemTypeFromString(itemTypeNode.InnerText);
			}

			// Parse out the DataSource GUID for a script.
			XmlNode dataSourceGuid = node.SelectSingleNode("DataSourceGUID");
			if (dataSourceGuid == null || string.IsNullOrEmpty(dataSourceGuid.InnerText)) {
				DataSourceGuid = Guid.Empty;
			} else {
				// Text that is not a well-formed GUID makes the Guid constructor throw
				// FormatException and aborts loading.
				DataSourceGuid = new Guid(dataSourceGuid.InnerText);
			}

			// Parse out the DataSource ID for a script.
			XmlNode sharedName = node.SelectSingleNode("ShareName");
			if (sharedName == null || string.IsNullOrEmpty(sharedName.InnerText)) {
				ShareName = string.Empty;
			} else {
				ShareName = sharedName.InnerText;
			}
		}

		/// <summary>
		/// Get the boolean value from an XmlNode.
		/// </summary>
		/// <param name="parentNode">The XmlNode to parse.</param>
		/// <param name="nodeName">The name of the node.</param>
		/// <returns>The bool value of the node.</returns>
		protected bool GetBoolXmlNode(XmlNode parentNode, string nodeName) {
			// A missing or empty node, or any text other than "true" or "false" (any case), gives
			// true. Only an explicit "false" yields false, so every flag read this way defaults to
			// true.
			bool result = false;

			XmlNode node = parentNode.SelectSingleNode(nodeName);
			if (node == null || string.IsNullOrEmpty(node.InnerText)) {
				result = true;
			} else {
				switch (node.InnerText.ToLower()) {
					case "true":
						result = true;
						break;
					case "false":
						result = false;
						break;
					default:
						result = true;
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Parses out an Item Type from its string representation.
		/// </summary>
		/// <param name="itemType">The string to parse.</param>
		/// <returns>The ScriptDocumentItemType.</returns>
		protected static ScriptDocumentItemType ItemTypeFromString(string itemType) {
			ScriptDocumentItemType retVal = 0;  // 0 = None
			// An empty string gives 0, meaning no flags at all, not even Item.
			if (string.IsNullOrEmpty(itemType)) {
				return retVal;
			}

			// Break up the Item Type.
			string[] types = itemType.Split(',');
			// Tokens are matched case-insensitively and without trimming, so "item, folder" yields
			// only Item. Unknown tokens are skipped. QueryPromptScript,
			// ProceduresForAllEventsScript and ScriptLibraries have no token here, and
			// StringFromItemType writes none for them, so they do not survive a write and reload.
			foreach (string type in types) {
				switch (type.ToLower()) {
					case "item":
						retVal = retVal | ScriptDocumentItemType.Item;
						break;
					case "folder":
						retVal = retVal | ScriptDocumentItemType.Folder;
						break;
					case "documentscript":
						retVal = retVal | ScriptDocumentItemType.DocumentScript;
						break;
					case "printscript":
						retVal = retVal | ScriptDocumentItemType.PrintScript;
						break;
					case "objectscript":
						retVal = retVal | ScriptDocumentItemType.ObjectScript;
						break;
					case "promptscript":
						retVal = retVal | ScriptDocumentItemType.PromptScript;
						break;
					case "nameddatasourcescript":
						retVal = retVal | ScriptDocumentItemType.NamedDataSourceScript;
						break;
					case "sourcescript":
						retVal = retVal | ScriptDocumentItemType.SourceScript;
						break;
					case "transformscript":
						retVal = retVal | ScriptDocumentItemType.TransformScript;
						break;
					case "humanreadablebarcodescript":
						retVal = retVal | ScriptDocumentItemType.HumanReadableBarCodeScript;
						break;
					case "singleline":
						retVal = retVal | ScriptDocumentItemType.SingleLine;
						break;
					case "event":
						retVal = retVal | ScriptDocumentItemType.Event;
						break;
					case "copiesscript":
						retVal = retVal | ScriptDocumentItemType.CopiesScript;
						break;
					case "serializedcopiesscript":
						retVal = retVal | ScriptDocumentItemType.SerializedCopiesScript;
						break;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Converts an Item Type into its string representation.
		/// </summary>
		/// <param name="itemType">The item type to be converted.</param>
		/// <returns>The string of the item type.</returns>
		protected static string StringFromItemType(ScriptDocumentItemType itemType) {
			string retVal = string.Empty;
			if ((itemType & ScriptDocumentItemType.Item) == ScriptDocumentItemType.Item) {
				retVal += "item,";
			}
			if ((itemType & ScriptDocumentItemType.Folder) == ScriptDocumentItemType.Folder) {
				retVal += "folder,";
			}
			if ((itemType & ScriptDocumentItemType.DocumentScript) == ScriptDocumentItemType.DocumentScript) {
				retVal += "documentscript,";
			}
			if ((itemType & ScriptDocumentItemType.PrintScript) == ScriptDocumentItemType.PrintScript) {
				retVal += "printscript,";
			}
			if ((itemType & ScriptDocumentItemType.ObjectScript) == ScriptDocumentItemType.ObjectScript) {
				retVal += "objectscript,";
			}
			if ((itemType & ScriptDocumentItemType.PromptScript) == ScriptDocumentItemType.PromptScript) {
				retVal += "promptscript,";
			}
			if ((itemType & ScriptDocumentItemType.SourceScript) == ScriptDocumentItemType.SourceScript) {
				retVal += "sourcescript,";
			}
			if ((itemType & ScriptDocumentItemType.TransformScript) == ScriptDocumentItemType.TransformScript) {
				retVal += "transformscript,";
			}
			if ((itemType & ScriptDocumentItemType.HumanReadableBarCodeScript) == ScriptDocumentItemType.HumanReadableBarCodeScript) {
				retVal += "humanreadablebarcodescript,";
			}
			if ((itemType & ScriptDocumentItemType.SingleLine) == ScriptDocumentItemType.SingleLine) {
				retVal += "singleline,";
			}
			if ((itemType & ScriptDocumentItemType.Event) == ScriptDocumentItemType.Event) {
				retVal += "event,";
			}
			if ((itemType & ScriptDocumentItemType.CopiesScript) == ScriptDocumentItemType.CopiesScript) {
				retVal += "copiesscript,";
			}
			if ((itemType & ScriptDocumentItemType.SerializedCopiesScript) == ScriptDocumentItemType.SerializedCopiesScript) {
				retVal += "serializedcopiesscript,";
			}
			if ((itemType & ScriptDocumentItemType.NamedDataSourceScript) == ScriptDocumentItemType.NamedDataSourceScript) {
				retVal += "nameddatasourcescript,";
			}

			// Remove the trailing comma.
			if (retVal.EndsWith(",")) {
				retVal = retVal.Remove(retVal.Length - 1);
			}

			return retVal;
		}

		/// <summary>
		/// Converts an IconType string to ScriptDocumentItemIconType enum.
		/// </summary>
		/// <param name="iconType">The string.</param>
		/// <returns>The ScriptDocumentItemIconType enum.</returns>
		protected static ScriptDocumentItemIconType IconTypeFromString(string iconType) {
			// Callers check for empty text before calling, so this throw is only for direct
			// misuse.
			if (string.IsNullOrEmpty(iconType)) {
				throw new ArgumentNullException("iconType");
			}

			ScriptDocumentItemIconType retVal = ScriptDocumentItemIconType.Event;
			// TryParse is case-sensitive and also accepts numeric text, so "1" gives Folder. On
			// failure it sets retVal to 0, which is Event.
			Enum.TryParse<ScriptDocumentItemIconType>(iconType, out retVal);

			return retVal;
		}

		/// <summary>
		/// Converts a ScriptDocumentItemIconType enum to its string representation.
		/// </summary>
		/// <param name="iconType">The ScriptDocumentItemIconType enum.</param>
		/// <returns>The string representation of the enum.</returns>
		protected static string StringFromIconType(ScriptDocumentItemIconType iconType) {
			return iconType.ToString();
		}

		/// <summary>
		/// Gets the full name of the ScriptDocumentItem.  This is the concatenation of all the 
		/// ancestor names and the item's name.
		/// </summary>
		/// <returns>The full name as a String.</returns>
		public string GetFullName() {
			string fullName = this.Name;
			// Every ancestor is included, the root too. Root "Doc", folder "Events" and item
			// "OnPrint" give "Doc.Events.OnPrint".
			for (ScriptDocumentFolder parentItem = Parent; parentItem != null; parentItem = parentItem.Parent) {
				fullName = parentItem.Name + "." + fullName;
			}
			return fullName;
		}

		public enum ScriptDocumentItemIconType {
			Event = 0,
			Folder = 1,
			TextObject = 2,
			BarCodeObject = 3,
			RichTextObject = 4,
			PictureObject = 5,
			RFIDObject = 6,
			MagStripeObject = 7,
			DropdownPromptObject = 8,
			ListboxPromptObject = 9,
			RadioPromptObject = 10,
			TextInputPromptObject = 11,
			EmbeddedDataDataSource = 12,
			ClockDataSource = 13,
			DatabaseFieldDataSource = 14,
			ExternalFileDataSource = 15,
			ObjectValueDataSource = 16,
			PrintJobFieldDataSource = 17,
			GlobalDataFieldDataSource = 18,
			PCTFieldDataSource = 19,
			VBScriptDataSource = 20,
			DiskWizardDataSource = 21,
			QueryPromptDataSource = 22
		}

		/// <summary>
		/// Describes the item's purpose.
		/// </summary>
		/// <remarks>
		/// Many items may have multiple flags set, though this varies by item implementation.
		/// </remarks>
		[Flags]
		public enum ScriptDocumentItemType {
			///<summary>
			///Flags the item as a script (as opposed to an editable folder).
			///</summary>
			Item = 1 << 0,

			///<summary>
			///Flags the item as an editable folder (as opposed to a script).
			///</summary>
			Folder = 1 << 1,

			///<summary>
			///Flags the item as a DocumentScript.
			///</summary>
			DocumentScript = 1 << 2,

			///<summary>
			///Flags the item as a PrintScript.
			///</summary>
			PrintScript = 1 << 3,

			///<summary>
			///Flags the item as an ObjectScript.
			///</summary>
			ObjectScript = 1 << 4,

			///<summary>
			///Flags the item as a PromptScript.
			///</summary>
			PromptScript = 1 << 5,

			///<summary>
			///Flags the item as a named DataSource script.
			///</summary>
			NamedDataSourceScript = 1 << 6,

			QueryPromptScript = 1 << 7,

			SourceScript = 1 << 8,

			///<summary>
			///Flags the item is a TransformScript.
			///</summary>
			TransformScript = 1 << 9,

			///<summary>
			///Flags the item as a HumanReadableBarCodeScript.
			///</summary>
			HumanReadableBarCodeScript = 1 << 10,

			CopiesScript = 1 << 11,

			SerializedCopiesScript = 1 << 12,

			///<summary>
			///Flags the item as a single-line script.
			///</summary>
			SingleLine = 1 << 13,

			///<summary>
			///Flags the item as an event.
			///</summary>
			Event = 1 << 14,

			ProceduresForAllEventsScript = 1 << 15,

			ScriptLibraries = 1 << 16
		}
	}
}
