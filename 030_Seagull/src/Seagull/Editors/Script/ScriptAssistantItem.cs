using System;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Items that can appear in the script assistant window as
    /// properties and methods available through intellisense.
    /// </summary>
    public class ScriptAssistantItem
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the insert text.
        /// </summary>
        /// <value>The insert text.</value>
        public string InsertText { get; set; }
        
        /// <summary>
        /// there are 2 types of items in the collection.  Snippets and those that just give insertText
        /// </summary>
        /// <value><c>true</c> if this instance is snippet; otherwise, <c>false</c>.</value>
        public bool IsSnippet { get; set; }
        
        /// <summary>
        /// Starts empty so the getter never returns null before a set.
        /// </summary>
        string _snippetName = string.Empty;
        public string SnippetName
        {
            get { return _snippetName; }
            set 
            {
                // All spaces are stripped, so "For Each" becomes "ForEach". Assigning null throws.
                _snippetName = value.Replace(" ", ""); 
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        /// <value>The type of the item.</value>
        public ScriptAssistantItemType ItemType { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a folder.
        /// </summary>
        /// <value><c>true</c> if this instance is a folder; otherwise, <c>false</c>.</value>
        public virtual bool IsFolder { get { return false; } }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public ScriptAssistantFolder Parent { get; set; }
        /// <summary>
        /// Set from the StartExpanded attribute. It is false unless that attribute reads "true" in
        /// any letter case.
        /// </summary>
        public bool StartExpanded { get; set; }

        #endregion

        #region Types

        /// <summary>
        /// Options for the script assistant's ItemType. Used to determine the icon that will be displayed.
        /// </summary>
        public enum ScriptAssistantItemType
        {
            /// <summary>
            /// Item is a property
            /// </summary>
            Property,

            /// <summary>
            /// Item is a method
            /// </summary>
            Method,

            /// <summary>
            /// Item is an enumeration
            /// </summary>
            Enumeration,

            /// <summary>
            /// Item is a folder
            /// </summary>
            Folder,

            /// <summary>
            /// Item is an expression
            /// </summary>
            Expression,

            /// <summary>
            /// Item is an operator
            /// </summary>
            Operator,

            /// <summary>
            /// Item is a DBField
            /// </summary>
            DBField,
            
            /// <summary>
            /// Item is a new substring function
            /// </summary>
            Substring,

            /// <summary>
            /// Item is a globally available data field
            /// </summary>
            GlobalDataField,
            
            /// <summary>
            /// Item is a class folder on the global data file
            /// </summary>
            ClassFolder,

            /// <summary>
            /// Item is an enum folder on the global data file
            /// </summary>
            EnumFolder,

            /// <summary>
            /// Item is a script library folder
            /// </summary>
            ScriptLibrary
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptAssistantItem"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="insertText">The insert text.</param>
        /// <param name="description">The description.</param>
        /// <param name="itemType">Type of the item.</param>
        public ScriptAssistantItem(string name, string insertText, string description, ScriptAssistantItemType itemType)
        {
            // Dots become underscores, so "a.b" becomes "a_b". Names read from XML in ParseXmlNode
            // keep their dots. A null name throws.
            Name = name.Replace('.', '_');
            InsertText = insertText;
            Description = description;
            ItemType = itemType;
            IsSnippet = false;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptAssistantItem"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="snippetName">The snippet name.</param>
        /// <param name="snippetCode">The snippet code.</param>
        /// <param name="description">The description.</param>
        /// <param name="itemType">Type of the item.</param>
        public ScriptAssistantItem(string name, string snippetName, string snippetCode, string description, ScriptAssistantItemType itemType)
        {
            // The SnippetName setter strips spaces, and a null snippetName throws.
            Name = name.Replace('.', '_');
            InsertText = snippetCode;
            SnippetName = snippetName;
            Description = description;
            ItemType = itemType;
            IsSnippet = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptAssistantItem"/> class.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        public ScriptAssistantItem(string xmlData)
        {
            // One leading character is dropped when the second character is '<' and the first is
            // not, so "x<a/>" becomes "<a/>". Strings of two characters or fewer are left as they
            // are.
            if (!string.IsNullOrEmpty(xmlData) && xmlData.Length > 2)
            {
                if ((xmlData[0] != '<') && (xmlData[1] == '<'))
                {
                    xmlData = xmlData.Substring(1, xmlData.Length - 1);
                }
            }
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, LoadXml does not fetch external entities or DTDs. Malformed text
            // still throws XmlException.
            doc.XmlResolver = null;
            doc.LoadXml(xmlData);
            // The root element must be named exactly ScriptAssistantItem or ScriptAssistantFolder.
            // If neither is found, node is null and ParseXmlNode fails when it reads Attributes.
            System.Xml.XmlNode node = doc.SelectSingleNode("ScriptAssistantItem");
            if (node == null)
            {
                node = doc.SelectSingleNode("ScriptAssistantFolder");
            }
            ParseXmlNode(node);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptAssistantItem"/> class.
        /// </summary>
        /// <param name="scriptAssistantNode">The script assistant node.</param>
        public ScriptAssistantItem(System.Xml.XmlNode scriptAssistantNode)
        {
            if (scriptAssistantNode == null)
            {
                throw new ArgumentNullException("scriptAssistantNode");
            }            
            ParseXmlNode(scriptAssistantNode);
        }

        /// <summary>
        /// Rules: Name is required, and Type is required unless the element is a folder. Flags
        /// default to false and child texts default to empty. Attribute and child element names are
        /// matched case-sensitively. Name is kept as read, dots included.
        /// </summary>
        private void ParseXmlNode(System.Xml.XmlNode node)
        {
            // A folder must have a name
            System.Xml.XmlAttribute attribute = node.Attributes["Name"];
            if (attribute != null)
            {
                Name = attribute.InnerText;
            }
            else
            {
                throw new System.Xml.XmlException("Name attribute is required");
            }

            attribute = node.Attributes["IsSnippet"];
            // Only "true" in any letter case sets the flag. "1", "yes" or an empty value give
            // false. IsSnippet is read only from this attribute, never from whether SnippetName is
            // present.
            IsSnippet = (attribute != null) && (attribute.InnerText != null) && (attribute.InnerText.ToLowerInvariant() == "true");

            attribute = node.Attributes["StartExpanded"];
            StartExpanded = (attribute != null) && (attribute.InnerText != null) && (attribute.InnerText.ToLowerInvariant() == "true");
           
            attribute = node.Attributes["Type"];
            // If the type attribute is not provided and this is a scriptassistantfolder
            // the set the type to folder
            if ((attribute == null) || (string.IsNullOrEmpty(attribute.InnerText)))
            {
                // The element name is compared ignoring case, unlike the attribute names above.
                if (node.Name.ToLowerInvariant() == "scriptassistantfolder")
                {
                    ItemType = ScriptAssistantItemType.Folder;
                }
                else
                {
                    // Otherwise throw an exception
                    throw new System.Xml.XmlException("Must contain Type attribute");
                }
            }
            else // type attribute is present
            {
                // Unknown type text gives Property rather than an error.
                ItemType = ItemTypeFromString(attribute.InnerText);
            }

            InsertText = ParseStringNode(node.SelectSingleNode("InsertText"));
            Description = ParseStringNode(node.SelectSingleNode("Description"));
            // A missing or empty child element gives an empty string, so these three are never
            // null after parsing. SnippetName also loses its spaces here.
            SnippetName = ParseStringNode(node.SelectSingleNode("SnippetName"));
        }

        /// <summary>
        /// Returns the value of the Inner Text field for a node if it is present.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The inner text or string.Empty.</returns>
        public static string ParseStringNode(System.Xml.XmlNode node)
        {
            if ((node == null) || string.IsNullOrEmpty(node.InnerText)) // no node of this name
            {
                return string.Empty;
            }
            return node.InnerText;
        }

        /// <summary>
        /// Converts the string text of the item type in the XML doc to the enum value.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <returns></returns>
        public static ScriptAssistantItemType ItemTypeFromString(string itemType)
        {
            // Matching ignores case. "enum" and "enumeration", and "database" and "dbfield", map
            // to the same values. Any other text gives Property, and null throws.
            switch (itemType.ToLowerInvariant())
            {
                case "property": return ScriptAssistantItemType.Property;
                case "method": return ScriptAssistantItemType.Method;
                case "enumeration": return ScriptAssistantItemType.Enumeration;
                case "enum": return ScriptAssistantItemType.Enumeration;
                case "folder": return ScriptAssistantItemType.Folder;
                case "database": return ScriptAssistantItemType.DBField;
                case "dbfield": return ScriptAssistantItemType.DBField;
                case "expression": return ScriptAssistantItemType.Expression;
                case "operator": return ScriptAssistantItemType.Operator;
                case "substring": return ScriptAssistantItemType.Substring;
                case "globaldatafield": return ScriptAssistantItemType.GlobalDataField;
                case "classfolder": return ScriptAssistantItemType.ClassFolder;
                case "enumfolder": return ScriptAssistantItemType.EnumFolder;
                case "scriptlibrary": return ScriptAssistantItemType.ScriptLibrary;
                default: return ScriptAssistantItemType.Property;
            }
        }

        /// <summary>
        /// Returns the XML attribute value for the given item type enum value.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <returns></returns>
        public static string StringFromItemType(ScriptAssistantItemType itemType)
        {
            // Gives the form ItemTypeFromString reads back. Where there are aliases the short one
            // is written, so Enumeration gives "enum". A value outside the enum gives an empty
            // string, which ItemTypeFromString would read back as Property.
            switch (itemType)
            {
                case ScriptAssistantItemType.Property    : return "property";
                case ScriptAssistantItemType.Method      : return "method";
                case ScriptAssistantItemType.Enumeration : return "enum";
                case ScriptAssistantItemType.Folder      : return "folder";
                case ScriptAssistantItemType.DBField     : return "dbfield";
                case ScriptAssistantItemType.Expression  : return "expression";
                case ScriptAssistantItemType.Operator    : return "operator";
                case ScriptAssistantItemType.Substring   : return "substring";
                case ScriptAssistantItemType.GlobalDataField: return "globaldatafield";
                case ScriptAssistantItemType.ClassFolder : return "classfolder";
                case ScriptAssistantItemType.EnumFolder  : return "enumfolder";
                case ScriptAssistantItemType.ScriptLibrary: return "scriptlibrary";
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <returns></returns>
        public string GetFullName()
        {
            // Walks up the Parent chain and puts each ancestor's name and a dot in front. An item
            // "Len" under "Str" under "Root" gives "Root.Str.Len". Parent links that form a loop
            // make this never end.
            string result = Name;
            ScriptAssistantItem parentItem = Parent;
            while (parentItem != null)
            {
                result = string.Format("{0}.{1}", parentItem.Name, result);
                parentItem = parentItem.Parent;
            }
            return result;
        }

        #endregion
    }
}
