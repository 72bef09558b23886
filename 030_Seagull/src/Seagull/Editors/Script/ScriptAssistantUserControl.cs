/*
 * Shows a searchable tree of script-assistant items built from a ScriptAssistantFolder hierarchy,
 * shows the selected item's description below it, and raises Insert for a chosen non-folder item.
 * Setting RootFolder first adds a script-libraries folder, parsed from the files named in
 * ScriptLibrariesList and read through ScriptLibraryFile. It then builds one master TreeNode tree
 * (_rootNode) and displays it. Two dictionaries keyed by each item's full name link node names
 * back to items and nodes, and every handler lookup relies on TreeNode.Name holding that key.
 * Typing in the search box rebuilds the view from a pruned clone of the master tree, while
 * UpdateScriptLibraryNode and RemoveScriptLibraryNode patch the master tree and the dictionaries
 * for a single library.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils.Drawing;
using System.Text;
using Seagull.Editors.Script.Utility;
using Seagull.Framework.Utility;
using Seagull.Text.Symbols;
using Resources1 = Seagull.Editors.Script.Resources.Resources;
using System.IO;
using System.Drawing;


namespace Seagull.Editors.Script
{
   
    public partial class ScriptAssistantUserControl : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Maps an item's GetFullName() to the item. Entries are written in CreateTreeNodeFromItem,
        /// and the handlers read it with the dictionary indexer using TreeNode.Name, so a node
        /// whose name has no entry throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, ScriptAssistantItem> _itemDictionary;
        /// <summary>
        /// Same keys as _itemDictionary, but mapped to the master-tree nodes. SelectItem uses it,
        /// and the library update and remove methods prune it alongside _itemDictionary so the two
        /// stay in step.
        /// </summary>
        Dictionary<string, TreeNode> _treeNodeDictionary;
        ScriptAssistantFolder _rootFolder;
        /// <summary>
        /// Master tree for the unfiltered view. DisplayNodes adds its children to the view when the
        /// search string is empty, and clones it before each filtered search so pruning never
        /// touches it.
        /// </summary>
        TreeNode _rootNode;
        IScriptLibraryFile _scriptLibraryFile;
        List<string> _scriptLibrariesList;
        /// <summary>
        /// Backing state for the Enabled property below. That property hides the inherited
        /// Control.Enabled rather than overriding it, so a caller holding a plain Control reference
        /// reaches the base property instead.
        /// </summary>
        bool _isEnabled;
        /// <summary>
        /// Description text saved when Enabled goes false, and written back when it goes true
        /// again.
        /// </summary>
        String _enabledDescriptionText;

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Raised with the chosen item, either by double-clicking the already selected node or by
        /// the insert toolbar button. Folder items never raise it.
        /// </summary>
        public event EventHandler<ScriptAssistantEventArgs> Insert;

        #endregion Public Events

            #region Constructors

        public ScriptAssistantUserControl()
        {
            // The dictionaries are created before InitializeComponent, which wires the tree event
            // handlers that read them.
            _itemDictionary = new Dictionary<string, ScriptAssistantItem>();
            _treeNodeDictionary = new Dictionary<string, TreeNode>();

            // The designer sets ShowRootLines to false, so the override on the next line must run
            // after this call.
            InitializeComponent();

            // We need to set the ShowRootLines property of the DXTreeView control to true so that changing the
            // LineStyle property takes affect.
            _scriptAssistantObjectTree.ShowRootLines = true;
 
            // Starts true so that the first assignment of false to Enabled is seen as a change and
            // runs the disable branch.
            _isEnabled = true;
       }

        #endregion Constructors

        #region Internal Properties

        /// <summary>
        /// Names of the script libraries to show. AddScriptLibrariesFolder enumerates it without a
        /// null check, so it must be set before RootFolder unless the edition check returns early.
        /// UpdateScriptLibraryNode also uses each name's position here as the insertion index for a
        /// new library node.
        /// </summary>
        public List<string> ScriptLibrariesList
        {
            get { return _scriptLibrariesList; }

            set { _scriptLibrariesList = value; }
        }

        /// <summary>
        /// Source of library text. AddScriptLibrariesFolder calls Open, and AddScriptLibraryItems
        /// calls Exists before parsing anything.
        /// </summary>
        public IScriptLibraryFile ScriptLibraryFile
        {
            get { return _scriptLibraryFile; }

            set { _scriptLibraryFile = value; }
        }

        #endregion Internal Properties

        #region Public Properties

        public ScriptAssistantFolder RootFolder
        {
            get { return _rootFolder; }
            // The order of steps matters. The libraries folder is added to the item hierarchy
            // before the nodes are built, so it appears in _rootNode. The view is always redrawn
            // unfiltered here, whatever SearchString holds. A null value throws, either from
            // AddScriptLibrariesFolder or from node creation.
            set
            {
                _rootFolder = value;

                AddScriptLibrariesFolder(_rootFolder);

                _rootNode = CreateTreeNodeFromFolder(_rootFolder);
                DisplayNodes(string.Empty);
            }
        }

        public bool Enabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                // Acts only on a real change, so setting the same value twice does not overwrite
                // the saved description with an empty string.
                if (_isEnabled != value)
                {
                    _isEnabled = value;

                    if (!_isEnabled)
                    {
                        // [DE45430] When a check test has Namespace Hyperlinking unchecked, and you are in the Script Assistant, and then choose to change some part of the Test Properties, the focus will stay in the Script Assistant, which does not match the build 10.1 behavior. 
                        // Save the text of the description
                        _enabledDescriptionText = _scriptAssistantItemDescription.Text;
                        // Clear the description textbox
                        _scriptAssistantItemDescription.Text = String.Empty;

                        // Hide the treeview, so that the focus will return to the last active control
                        _scriptAssistantObjectTree.Hide();
                        // The tree is hidden, which blocks double-click inserts, and disabling
                        // these two bar items blocks the button and the search box as well.
                        _searchEditBar.Enabled = false;
                        _scriptAssistantInsertScriptButton.Enabled = false;
                    }
                    else
                    {
                        // Reset the description textbox
                        _scriptAssistantItemDescription.Text = _enabledDescriptionText;

                        // Show the hidden trreview.
                        _scriptAssistantObjectTree.Show();

                        // display the nodes
                        DisplayNodes(this.SearchString);

                        // The nodes were redisplayed with the remembered SearchString just before
                        // this, so the filter survives a disable/enable cycle.
                        _searchEditBar.Enabled = true;
                        _scriptAssistantInsertScriptButton.Enabled = true;

                    }
                }
            }
        }

        // [DE53141] ScriptAssistant should keep the filter string upon re-show of the form
        public String SearchString { get; set; }
        #endregion Public Properties

        #region Other Public Methods

        /// <summary>
        /// Rebuilds the visible tree in one of two modes. An empty search shows the master nodes,
        /// all collapsed except top-level items marked StartExpanded. A non-empty search shows a
        /// pruned clone with everything expanded. Note that a non-empty search with no RootFolder
        /// set fails on the Clone call, because _rootNode is still null.
        /// </summary>
        private void DisplayNodes(string searchString)
        {
            // Suspend treeview UI updates and events
            _scriptAssistantObjectTree.BeginUpdate();

            // Clear the tree
            _scriptAssistantObjectTree.Nodes.Clear();

            // Null and empty are treated alike, so clearing the search box returns to the master
            // tree.
            if (String.IsNullOrEmpty(searchString))
            {

                // Start from a fresh copy of the tree that we maintain for the null search string
                // Add the root node and its children to the tree
                if (_rootNode != null)
                {
                    // The master tree's own TreeNode objects are added to the view, not copies.
                    // Edits made later to _rootNode's subtrees therefore act on what is on screen
                    // in this mode.
                    foreach (TreeNode node in _rootNode.Nodes)
                    {
                        _scriptAssistantObjectTree.Nodes.Add(node);
                    }
                }

                // Collapses first, so expansion left over from an earlier view does not carry
                // over. Only the StartExpanded items are then reopened.
                _scriptAssistantObjectTree.CollapseAll();

                ScriptAssistantItem item;
                foreach (TreeNode treeNode in _scriptAssistantObjectTree.Nodes)
                {
                    // Only top-level nodes are checked, so StartExpanded on a nested item has no
                    // effect here.
                    item = _itemDictionary[treeNode.Name];

                    // Default AstExpressions Tests Should Auto-Expand All Items [DE32198]
                    if (item != null && item.StartExpanded)
                    {
                        treeNode.ExpandAll();
                    }
                }
            }
            else
            {
                // Find all nodes that match the search string
                TreeNode rootNode = SearchTreeNodeText(searchString, (TreeNode)_rootNode.Clone());
                // A null result means nothing matched, and the view stays empty.
                if (rootNode != null)
                {
                    // Add the root node and its children to the tree
                    foreach (TreeNode node in rootNode.Nodes)
                    {
                        _scriptAssistantObjectTree.Nodes.Add(node);
                    }
                }
                // Everything is expanded in filtered mode so that every match, however deep, is
                // visible.
                _scriptAssistantObjectTree.ExpandAll();
            }

            // Resume treeview UI updates and events
            _scriptAssistantObjectTree.EndUpdate();

            // The description is refreshed after each rebuild because the selection may have been
            // cleared along with the old nodes. The handler ignores its arguments and reads
            // SelectedNode itself, which may be null.
            ScriptAssistantObjectTree_AfterSelect(this, new TreeViewEventArgs(_scriptAssistantObjectTree.SelectedNode));
        }

        /// <summary>
        /// Builds one node and registers the item under its full name in both dictionaries. If two
        /// items share a full name, the later one overwrites both entries.
        /// </summary>
        private TreeNode CreateTreeNodeFromItem(ScriptAssistantItem item)
        {
            TreeNode node = new TreeNode();
            if (item.ItemType == ScriptAssistantItem.ScriptAssistantItemType.ScriptLibrary)
            {
                // Library names are shown as file names. For example, "Utils_vbs" becomes
                // "Utils.vbs" and then "Utils". A name with more underscores, such as
                // "My_Utils_vbs", becomes "My.Utils.vbs" and then "My.Utils" before unescaping.
                string displayText = item.Name.Replace('_', '.');
                node.Text = Path.GetFileNameWithoutExtension(displayText);
                node.Text = FileHelper.UnEscapeFilenameChars(node.Text);
            }
            else
            {
                node.Text = item.Name;
            }
            SetTreeNodeIcon(node, item);
            // The full name becomes the node's Name, which is the key every handler and Nodes.Find
            // call uses to get back from a node to its item.
            string nodeName = item.GetFullName();
            _itemDictionary[nodeName] = item;
            node.Name = nodeName;
            _treeNodeDictionary[nodeName] = node;
            return node;
        }


        /// <summary>
        /// The indices are positions in _scriptAssistantImageList as loaded in the designer (0 is
        /// folder-close, 6 Method, 7 enum, 8 dbfield, 10 expression, 11 global-data-field, 12
        /// class, 13 enumfolder, 14 SharedScript, 5 Property). Reordering those images changes
        /// every icon. Both indices are set, so a node keeps the same icon when it is selected.
        /// </summary>
        private void SetTreeNodeIcon(TreeNode node, ScriptAssistantItem item)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            switch (item.ItemType)
            {
                case ScriptAssistantItem.ScriptAssistantItemType.Folder:
                    node.ImageIndex = 0;
                    node.SelectedImageIndex = 0;
                    break;

                case ScriptAssistantItem.ScriptAssistantItemType.Method:
                    node.ImageIndex = 6;
                    node.SelectedImageIndex = 6;
                    break;

                // N-Dim support - add enumeration icon to node
                case ScriptAssistantItem.ScriptAssistantItemType.Enumeration:
                    node.ImageIndex = 7; // Load enumeration icon
                    node.SelectedImageIndex = 7; // Load enumeration icon
                    break;

                // N-Dim support - add database field item icon to node
                case ScriptAssistantItem.ScriptAssistantItemType.DBField:
                    node.ImageIndex = 8;
                    node.SelectedImageIndex = 8;
                    break;

                // N-Dim support - add expression item icon to node
                case ScriptAssistantItem.ScriptAssistantItemType.Expression:
                case ScriptAssistantItem.ScriptAssistantItemType.Operator:
                    node.ImageIndex = 10;
                    node.SelectedImageIndex = 10;
                    break;

                // N-Dim support - add global data field item icon to node
                case ScriptAssistantItem.ScriptAssistantItemType.GlobalDataField:
                    node.ImageIndex = 11;
                    node.SelectedImageIndex = 11;
                    break;

                // N-Dim support - add substring item icon to node
                case ScriptAssistantItem.ScriptAssistantItemType.Substring:
                    // Substring items use image 9, the named-data-source picture.
                    node.ImageIndex = 9;
                    node.SelectedImageIndex = 9;
                    break;
                //Add ClassFolder item icon to node
                case ScriptAssistantItem.ScriptAssistantItemType.ClassFolder:
                    node.ImageIndex = 12; 
                    node.SelectedImageIndex = 12;
                    break;
                //Add EnumFolder item icon to node
                case ScriptAssistantItem.ScriptAssistantItemType.EnumFolder:
                    node.ImageIndex = 13; 
                    node.SelectedImageIndex = 13;
                    break;
                case ScriptAssistantItem.ScriptAssistantItemType.ScriptLibrary:
                    node.ImageIndex = 14;
                    node.SelectedImageIndex = 14;
                    break;
                // Any type not listed above, for example a property, gets image 5.
                default:
                    node.ImageIndex = 5;
                    node.SelectedImageIndex = 5;
                    break;
            }
          }

        /// <summary>
        /// Recursively mirrors a folder into a node subtree, keeping the folder's enumeration
        /// order. Every item visited is registered in the dictionaries, even when its node is later
        /// left out of the tree.
        /// </summary>
        private TreeNode CreateTreeNodeFromFolder(ScriptAssistantFolder folder)
        {
            TreeNode node = CreateTreeNodeFromItem(folder);
            TreeNode childNode;
            foreach (ScriptAssistantItem item in folder)
            {
                if (item.IsFolder) // make a recursive call if the item is a folder
                {
                    // An item reporting IsFolder is assumed to be a ScriptAssistantFolder.
                    // Otherwise the cast yields null and the recursive call fails.
                    ScriptAssistantFolder childFolder = item as ScriptAssistantFolder;
                    TreeNode folderNode = CreateTreeNodeFromFolder(childFolder); // recursive call
                    // Database-field and named-data-source folders are attached only when they
                    // have children, so empty ones do not appear. All other folders are attached
                    // even when empty.
                    if ((childFolder.Name == Resources1.DatabaseFields) || (childFolder.Name == Resources1.NamedDataSources))
                    {
                        if (childFolder.Count != 0)
                        {
                            node.Nodes.Add(folderNode);
                        }
                    }
                    else
                        node.Nodes.Add(folderNode);
                }
                else
                {
                    childNode = CreateTreeNodeFromItem(item);

                    node.Nodes.Add(childNode);
                }
            }
            return node;
        }

        /// <summary>
        /// Adds or refreshes the script-libraries folder under the root item. It adds one child
        /// folder per library that parses to at least one procedure, in ScriptLibrariesList order.
        /// Errors are shown in a message box rather than thrown, except for a null root.
        /// </summary>
        private void AddScriptLibrariesFolder(ScriptAssistantFolder rootFolder)
        {
            // Script Library Scripts are not available in Developer Mode, so do not add the ScriptLibraries node
            if (CommonPropertiesUtility.EmulatedEditionLevel <= CommonProperties.EditionLevel.Developer)
            {
                // This edition check runs before the null check, so in Developer mode a null root
                // returns quietly.
                return;
            }


            if (rootFolder == null)
            {
                throw new ArgumentNullException("folder");
            }

            ScriptAssistantFolder scriptLibraryFolder = null;// the parent to add scriptLibrariese folder under
            ScriptAssistantItem.ScriptAssistantItemType type = ScriptAssistantItem.ScriptAssistantItemType.Folder;
            try
            {
                ScriptAssistantItem scriptLibraryItem = rootFolder.Find(Resources1.ScriptLibraries);
                if (scriptLibraryItem != null)
                {
                    scriptLibraryFolder = scriptLibraryItem as ScriptAssistantFolder;
                    if (scriptLibraryFolder != null)
                    {
                        // An existing libraries folder is emptied and refilled, so setting
                        // RootFolder again on the same root does not duplicate libraries.
                        scriptLibraryFolder.Clear();

                        // Remove the ScriptLibraries and its children's nodes stored in dictionary
                        List<string> trees = new List<string>();

                        foreach (KeyValuePair<string, TreeNode> pair in _treeNodeDictionary)
                        {
                            // Removes every dictionary key that starts with
                            // "<root>.<ScriptLibraries>", including the folder's own key, so the
                            // old library nodes cannot be found by name any more.
                            if (pair.Key.StartsWith(rootFolder.Name + "." + Resources1.ScriptLibraries))
                                trees.Add(pair.Key);
                        }

                        foreach (string key in trees)
                        {
                            _treeNodeDictionary.Remove(key);

                            _itemDictionary.Remove(key);
                        }

                    }
                }

                // The folder is created with the plain Folder type, which gives it the open/closed
                // icon switching in the expand and collapse handlers.
                if (scriptLibraryFolder == null)
                {
                    scriptLibraryFolder = new ScriptAssistantFolder(Resources1.ScriptLibraries, "", Resources1.ScriptLibraries);
                    scriptLibraryFolder.IsSnippet = false;
                    scriptLibraryFolder.ItemType = type;
                    rootFolder.Add(scriptLibraryFolder);
                }


                // From here on, `type` is used for the per-library folders, which get the
                // ScriptLibrary icon and the file-name display text.
                type = ScriptAssistantItem.ScriptAssistantItemType.ScriptLibrary;

                // Parent is assigned for every library, but only libraries that produce items are
                // actually added to the libraries folder.
                foreach (string scriptLibraryName in ScriptLibrariesList)
                {
                    ScriptAssistantFolder snippetFolder = new ScriptAssistantFolder(scriptLibraryName, "", scriptLibraryName);
                    snippetFolder.IsSnippet = false;
                    snippetFolder.ItemType = type;
                    snippetFolder.Parent = scriptLibraryFolder;

                    string text = String.Empty;

                    // open the script library file
                    if (ScriptLibraryFile.Open(scriptLibraryName, out text))
                    {
                        if (!String.IsNullOrEmpty(text))
                        {
                            // parse the script library text and add file content to the folder
                            AddScriptLibraryItems(scriptLibraryName, text, snippetFolder);

                            // only add them in when we have data. This is mainly a TEC BDT only issue.  If they 
                            // aren't using it, we don't need to add it in
                            if (snippetFolder.GetFlattenedList().Count > 0)
                            {
                                scriptLibraryFolder.Add(snippetFolder);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the loop. Libraries added before the failure stay in the
                // folder, and the ones after it are skipped.
                MessageBox.Show(ex.Message, Resources1.ScriptLibrary, MessageBoxButtons.OK);
            }

            
        }

        /// <summary>
        /// Parses VBScript-style library text into one Method item per Function or Sub and adds
        /// them to scriptLibraryFolder. It also consumes the comment lines above each procedure,
        /// checking them for an &lt;InsertIgnore&gt; marker. A procedure header with no readable
        /// name, or one with no matching End line, stops parsing of the rest of the library.
        /// </summary>
        private void AddScriptLibraryItems(string scriptLibraryName, string scriptLibraryCode, ScriptAssistantFolder scriptLibraryFolder)
        {
            if (scriptLibraryFolder == null)
            {
                throw new ArgumentNullException("folder");
            }

            if (String.IsNullOrEmpty(scriptLibraryName))
            {
                return;
            }

            try
            {
                // Nothing is parsed unless the library file exists, even when scriptLibraryCode
                // holds text.
                if (!ScriptLibraryFile.Exists(scriptLibraryName))
                {
                    return;
                }

                // The text is split on CR, LF and ':' (the VBScript statement separator), so a
                // single physical line can produce several entries. Any colon, including one
                // inside a string or a comment, also starts a new entry.
                List<string> lines = new List<string>(scriptLibraryCode.Split(new char[] { '\r', '\n', ':' }));
                int count = lines.Count;

                string procedure = null;
                StringBuilder sb = new StringBuilder();

                for (int ii = 0; ii < count; ii++)
                {
                    // Comment lines are collected in sb until the next code line. Only leading
                    // spaces are trimmed, so a line indented with tabs is not treated as a comment
                    // here.
                    if (lines[ii].TrimStart(new char[] { ' ' }).StartsWith("'", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sb.AppendLine(lines[ii]);
                        continue;
                    }

                    // Blank lines are skipped without clearing sb, so comments separated from a
                    // procedure by blank lines still count toward its <InsertIgnore> check.
                    if (lines[ii].Trim(new char[] { ' ', '\r', '\n' }) == "")
                    {
                        continue;
                    }

                    procedure = "";
                    // Keywords must be whole space-delimited tokens, compared without case. For
                    // example, "Public Function GetValue(a)" has "Function" as a token, so the
                    // line is taken as a procedure header.
                    List<string> tokens = new List<string>(lines[ii].Split(new char[] { ' ' }));

                    if (tokens.Any(s => String.Compare(s, "function", true) == 0))
                    {
                        procedure = "Function";
                    }
                    else if (tokens.Any(s => String.Compare(s, "sub", true) == 0))
                    {
                        procedure = "Sub";
                    }

                    if (!String.IsNullOrEmpty(procedure))
                    {
                        string procedureName = null;
                        bool foundEnd = false;
                        bool ignoreInsert = false;

                        // If  "InsertIgnore" comment is found then entire Function or 
                        // Procedure should be ignored when inserting.
                        if (sb.ToString().IndexOf("<InsertIgnore>", StringComparison.InvariantCultureIgnoreCase) >= 0 )
                        {
                            ignoreInsert = true;                            
                        }
                        if (!ignoreInsert)
                        {
                            // A null or empty name, for example when two spaces follow the
                            // keyword, ends parsing of the whole library.
                            procedureName = GetProcedureName(lines[ii], procedure);
                            if (String.IsNullOrEmpty(procedureName))
                            {
                                string.Format(Resources1.ScriptLibraryParsingError, scriptLibraryName);
                                break;
                            }
                        }

                        string snippetCode;
                        string line = lines[ii];

                        sb.AppendLine(lines[ii]);

                        // The header line is skipped. When the inner loop stops, ii points at the
                        // End line, and the outer loop's ii++ moves past it.
                        ii++;
                        for (; ii < count; ii++)
                        {
                            // Empty entries are dropped here, unlike in the header split, so "End
                            // Sub" with extra spaces still matches.
                            List<string> items = new List<string>(lines[ii].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                            for (int jj = 0; jj < items.Count; jj++)
                            {
                                // The end of the procedure is a token "end" immediately followed
                                // by the same keyword that opened it. A Function is therefore
                                // closed only by "End Function", not by "End Sub".
                                if ((string.Compare("end", items[jj], true) == 0) && ((jj + 1) < items.Count) && (string.Compare(procedure, items[jj + 1], true) == 0))
                                {
                                    foundEnd = true;
                                    break;
                                }
                            }
                            if (foundEnd)
                            {
                                break;
                            }

                            // Inside the body, only comment lines are kept in sb, and sb is
                            // cleared once the procedure is done.
                            if ((lines[ii].Trim() != "") && (lines[ii] != "\n"))
                            {
                                if (lines[ii].TrimStart(new char[] { ' ' }).StartsWith("'", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    sb.AppendLine(lines[ii]);
                                }
                            }
                        }
                        // Running out of lines without an End line means the procedure is
                        // unterminated, so parsing of the library stops.
                        if (ii >= count)
                        {
                            string.Format(Resources1.ScriptLibraryParsingError, scriptLibraryName);
                            break;
                        }

                        // Ignored procedures still have their bodies consumed, so their lines are
                        // never mistaken for new headers.
                        if (foundEnd && !ignoreInsert)
                        {
                            string description;


                            // The return value is the plain call text, for example
                            // "GetValue(a,b)", and it is stored in snippetCode. The out value is
                            // the marker template, for example "GetValue($Anchor$$a$$Caret$,
                            // $b$)$end$", and it is stored in description. The two are passed in
                            // that order to the constructor's description and code arguments.
                            snippetCode = GetSnippetTextAndDescription(line, procedure, procedureName, out description);
                            ScriptAssistantItem.ScriptAssistantItemType type = ScriptAssistantItem.ScriptAssistantItemType.Method;
                            //Item name should contain Script Library File Name
                            string name = 
                            scriptLibraryName.Replace('.', '_') + "." + procedureName;
                            ScriptAssistantItem item = new ScriptAssistantItem(procedureName, name, description, snippetCode, type);

                            scriptLibraryFolder.Add(item);
                        }
                    }
                    // Reached for every code line, so comments above an ordinary statement are
                    // discarded rather than carried to the next procedure.
                    sb.Clear();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources1.ScriptAssistant, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Returns the plain call text and passes the marker template out. For "Public Function
        /// GetValue(a, b)", the words after the keyword give "GetValue(a, b)" and the parameters
        /// "a" and "b". The result is "GetValue(a,b)" and "GetValue($Anchor$$a$$Caret$, $b$)$end$".
        /// With no parentheses, "Sub Init" gives "Init()" and "Init()$end$".
        /// </summary>
        private string GetSnippetTextAndDescription(string line, string procedure, string procedureName, out string snippetCode)
        {
            snippetCode = "";
            // Returns early only when all three inputs are empty. A null line combined with a
            // non-empty procedure fails at TrimStart.
            if (string.IsNullOrEmpty(line) && string.IsNullOrEmpty(procedure) && string.IsNullOrEmpty(procedureName))
            {
                return "";
            }

            StringBuilder sbSnippetText = new StringBuilder();
            StringBuilder sbScriptText = new StringBuilder();
            string snippetText = line.TrimStart(new char[] { ' ' });
            // Everything up to and including the keyword token is dropped, so modifiers before
            // the keyword are removed with it.
            string[] words = snippetText.Split(new char[] { ' ' });
            // If the keyword is not found, FindIndex returns -1 and the join keeps the whole line.
            int keywordIndex = Array.FindIndex(words, s => String.Compare(s, procedure, true) == 0);
            snippetText = String.Join(" ", words, keywordIndex + 1, words.Length - keywordIndex - 1);
            snippetText = snippetText.TrimStart(new char[] { ' ' });
            int iPos = snippetText.IndexOf('(');
            // A '(' at position 0 falls through to the no-parameter branch, which appends "()" to
            // the text as it is.
            if (iPos > 0 && iPos < snippetText.Length)
            {
                // Get the paramters within the parenthesis
                int iPosEnd = snippetText.IndexOf(')');
                // When there is a '(' but no ')', neither builder is written, so both results are
                // empty strings.
                if (iPosEnd > 0 && iPosEnd < snippetText.Length)
                {
                    string paramList = snippetText.Substring(iPos + 1, (iPosEnd - iPos - 1));
                    List<string> paramsList = new List<string>(paramList.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
                    // The parenthesised branch uses procedureName, not the remaining text, so
                    // modifiers and trailing text after the name are dropped.
                    sbSnippetText.Append(procedureName + "(");
                    sbScriptText.Append(procedureName + "(");

                    for (int i = 0; i < paramsList.Count; i++)
                    {
                        if (i == 0)
                        {
                            // The first parameter carries the $Anchor$ and $Caret$ markers, and
                            // later parameters are plain $name$ fields. With no parameters, the
                            // output is "GetValue()$end$".
                            sbSnippetText.Append("$Anchor$$" + paramsList[i] + "$$Caret$");
                            sbScriptText.Append(paramsList[i]);
                        }
                        else
                        {
                            sbSnippetText.Append(", $" + paramsList[i] + "$");
                            sbScriptText.Append("," + paramsList[i]);
                        }
                    }

                    sbSnippetText.Append(")$end$");
                    sbScriptText.Append(")");
                }
            }
            else
            {
                sbSnippetText.Append(snippetText + "()$end$");
                sbScriptText.Append(snippetText + "()");
            }
            snippetCode = sbSnippetText.ToString();
            return sbScriptText.ToString();
        }

        /// <summary>
        /// Returns the token after the first token equal to the keyword, cut at '('. For example,
        /// "Function GetValue(a)" gives "GetValue". If the keyword is missing or is the last token,
        /// it returns null. Two spaces after the keyword give an empty token and so an empty name.
        /// </summary>
        private string GetProcedureName(string line, string procedure)
        {
            if (String.IsNullOrEmpty(line))
            {
                return null;
            }
            string procedureName = null;

            List<string> tokens = new List<string>(line.Split(new char[] { ' ' }));
            int i = 0;
            for (; i < tokens.Count; i++)
            {
                if (String.Compare(tokens[i], procedure, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    break;
                }
            }
            i++;
            if (i < tokens.Count)
            {
                // A token that starts with '(' has position 0, and the whole token is returned as
                // the name.
                int position = tokens[i].IndexOf('(');
                if (position > 0)
                {
                    procedureName = tokens[i].Substring(0, position);
                }
                else
                {
                    procedureName = tokens[i];
                }
            }
            return procedureName;
        }

       
        /// <summary>
        /// Returns a pruned copy of the subtree. A node whose text contains the search text
        /// (case-insensitive) is returned whole with all its descendants. A node that does not
        /// match but has matching descendants is replaced by a new node holding only those. For
        /// example, "val" under Root &gt; Utils &gt; GetValue gives Root' &gt; Utils' &gt;
        /// GetValue. It returns null when nothing matches.
        /// </summary>
        private TreeNode SearchTreeNodeText(string searchText, TreeNode startNode)
        {
            TreeNode result = null;
            // Check whether the startNode contains searchtext
            if (startNode.Text.ToLower().Contains(searchText.ToLower()))
            {
                result = startNode;
            }            
            else
            {
                // Check if any of its children match
                bool childMatch = false;
                          
                TreeNode childFromResult;
                // Create a node to represent the node that we are searching.
                TreeNode nodeToAddAsChild = new TreeNode(startNode.Text);

                // Make sure that the dictionary lookups still work for the node that we've just
                // created, which is really just a copy of the original node.
                nodeToAddAsChild.Name = startNode.Name;

                foreach (TreeNode child in startNode.Nodes)
                {
                    childFromResult = SearchTreeNodeText(searchText,child);
                   
                    if (childFromResult != null)
                    {
                        childMatch = true;
                        nodeToAddAsChild.Nodes.Add(childFromResult);
                    }
                }
                if (!childMatch)
                {
                    return null;
                }
                result = nodeToAddAsChild;
            }
            return result; 
        }

        /// <summary>
        /// Re-parses one library after its text changes. It rebuilds the item folder and the
        /// dictionary entries, then edits the master tree in place: it removes the library node
        /// when nothing parsed, refills an existing node, or inserts a new one. It returns quietly
        /// when there is no root, no name, or no libraries folder.
        /// </summary>
        public void UpdateScriptLibraryNode(string scriptLibraryName, string scriptLibraryCode)
        {
            if (_rootFolder == null || string.IsNullOrEmpty(scriptLibraryName))
            {
                return;
            }

            // Find or create Script Libraries subfolder
            ScriptAssistantFolder scriptLibraryNode = null;
            ScriptAssistantItem scriptLibraryItem = _rootFolder.Find(Resources1.ScriptLibraries);
            if (scriptLibraryItem != null)
            {
                scriptLibraryNode = scriptLibraryItem as ScriptAssistantFolder;
                if (scriptLibraryNode != null)
                {
                    ScriptAssistantFolder subNode = null;
                    // Library items are looked up by name with dots replaced by underscores, the
                    // same form used in the dictionary keys.
                    ScriptAssistantItem item = scriptLibraryNode.Find(scriptLibraryName.Replace('.', '_'));

                    if (item == null)
                    {
                        subNode = new ScriptAssistantFolder(scriptLibraryName, "", scriptLibraryName);
                        subNode.IsSnippet = false;
                        subNode.ItemType = ScriptAssistantItem.ScriptAssistantItemType.ScriptLibrary;
                    }
                    else
                    {
                        subNode = item as ScriptAssistantFolder;
                    }

                    if (subNode != null)
                    {
                        // Remove the previous subFolder and its children's nodes stored in dictionary
                        subNode.Clear();

                        // Remove the ScriptLibraries and its children's nodes stored in dictionary
                        List<string> trees = new List<string>();
                        // Matching the exact key, or the key followed by a dot, removes this
                        // library and its procedures. A library whose name only starts with the
                        // same text, such as "Utils_vbs2" next to "Utils_vbs", is left alone.
                        string libraryKey = _rootFolder.Name + "." + Resources1.ScriptLibraries + "." + scriptLibraryName.Replace('.', '_');

                        foreach (KeyValuePair<string, TreeNode> pair in _treeNodeDictionary)
                        {
                            if (pair.Key == libraryKey || pair.Key.StartsWith(libraryKey + "."))
                                trees.Add(pair.Key);
                        }

                        foreach (string key in trees)
                        {
                            _treeNodeDictionary.Remove(key);

                            _itemDictionary.Remove(key);
                        }

                        // Parent is set before parsing, so the new items sit under the libraries
                        // folder.
                        subNode.Parent = scriptLibraryNode;

                        AddScriptLibraryItems(scriptLibraryName, scriptLibraryCode, subNode);

                        if (subNode == null)
                        {
                            return;
                        }

                        // Every path below reaches EndUpdate, either in the early-return branch or
                        // at the end of the block.
                        _scriptAssistantObjectTree.BeginUpdate();

                        TreeNode newTree = null;
                        {
                            string fullname = _rootFolder.Name + "." + Resources1.ScriptLibraries + "." + scriptLibraryName.Replace('.', '_');

                            // A library with no procedures loses its folder and node, so it
                            // disappears from the tree as it would at first load.
                            if (subNode.GetFlattenedList().Count <= 0)
                            {
                                scriptLibraryNode.Remove(subNode);
                                var nodes = _rootNode.Nodes.Find(fullname, true);
                                if (nodes.Count() > 0)
                                {
                                    newTree = nodes.First();
                                    if (newTree != null)
                                    {
                                        newTree.Remove();
                                    }
                                    
                                }
                            }
                            else
                            {
                                scriptLibraryNode.Add(subNode);

                                // The Find searches all descendants of the master tree. When a
                                // search filter is active, the view is built from a clone, so
                                // these edits appear only on the next DisplayNodes.
                                var nodes = _rootNode.Nodes.Find(fullname, true);
                                if (nodes.Count() > 0)
                                {
                                    newTree = nodes.First();
                                    if (newTree != null)
                                    {
                                        // Children are replaced in place, so the library node
                                        // keeps its position among its siblings.
                                        newTree.Nodes.Clear();

                                        var newNode = CreateTreeNodeFromFolder(subNode);
                                        foreach (TreeNode tree in newNode.Nodes)
                                            newTree.Nodes.Add(tree);

                                        _scriptAssistantObjectTree.EndUpdate();
                                        // FirstNode may be null if no child nodes were added.
                                        _scriptAssistantObjectTree.SelectedNode = newTree.FirstNode;
                                        newTree.Expand();
                                        return;
                                    }
                                }

                                // No existing node was found, for example for a new library or one
                                // earlier removed as empty. A new node is built under the
                                // libraries node.
                                fullname = _rootFolder.Name + "." + Resources1.ScriptLibraries;
                                var parentNodes = _rootNode.Nodes.Find(fullname, true);
                                TreeNode parentnode = null;
                                if (parentNodes.Count() > 0)
                                {
                                    parentnode = parentNodes.First();
                                    if (parentnode != null)
                                    {
                                        newTree = CreateTreeNodeFromFolder(subNode);

                                        int inserIndex = ScriptLibrariesList.IndexOf(scriptLibraryName);
                                        // The position comes from ScriptLibrariesList, and a name
                                        // missing from that list leaves the new node unattached.
                                        if (inserIndex >= 0)
                                            parentnode.Nodes.Insert(inserIndex, newTree);
                                    }
                                }
                            }

                            _scriptAssistantObjectTree.EndUpdate();
                            if (newTree != null)
                            {
                                _scriptAssistantObjectTree.SelectedNode = newTree.FirstNode;
                                newTree.Expand();
                            }
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Removes one library's folder, dictionary entries and master-tree node. Unlike
        /// UpdateScriptLibraryNode it does not check _rootFolder, so RootFolder must already be
        /// set.
        /// </summary>
        public void RemoveScriptLibraryNode(string scriptLibraryName)
        {
            if (string.IsNullOrEmpty(scriptLibraryName))
            {
                return;
            }

            // Find or create Script Libraries subfolder
            ScriptAssistantFolder scriptLibraryNode = null;
            ScriptAssistantItem scriptLibraryItem = _rootFolder.Find(Resources1.ScriptLibraries);
            if (scriptLibraryItem != null)
            {
                scriptLibraryNode = scriptLibraryItem as ScriptAssistantFolder;
                if (scriptLibraryNode != null)
                {
                    ScriptAssistantFolder subNode = null;
                    ScriptAssistantItem item = scriptLibraryNode.Find(scriptLibraryName.Replace('.', '_'));
                    subNode = item as ScriptAssistantFolder;
                    if (subNode != null)
                    {
                        // Remove the ScriptLibraries and its children's nodes stored in dictionary
                        List<string> trees = new List<string>();
                        string libraryKey = _rootFolder.Name + "." + Resources1.ScriptLibraries + "." + scriptLibraryName.Replace('.', '_');

                        foreach (KeyValuePair<string, TreeNode> pair in _treeNodeDictionary)
                        {
                            if (pair.Key == libraryKey || pair.Key.StartsWith(libraryKey + "."))
                                trees.Add(pair.Key);
                        }

                        foreach (string key in trees)
                        {
                            _treeNodeDictionary.Remove(key);

                            _itemDictionary.Remove(key);
                        }

                        _scriptAssistantObjectTree.BeginUpdate();
                        {
                            string fullname = _rootFolder.Name + "." + Resources1.ScriptLibraries + "." + scriptLibraryName.Replace('.', '_');

                            scriptLibraryNode.Remove(subNode);
    
                            var nodes = _rootNode.Nodes.Find(fullname, true);
                            if (nodes.Count() > 0)
                            {
                                TreeNode node = nodes.First();
                                if (node != null)
                                {
                                    node.Remove();
                                }
                            }
                            _scriptAssistantObjectTree.EndUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows a vertical scrollbar only when the wrapped text is taller than the control. It
        /// measures the text height at the current text-box width, then adds the border to get the
        /// full height needed.
        /// </summary>
        private void UpdateDescriptionScrollbar()
        {
            MemoEditViewInfo descriptionEditViewInfo = _scriptAssistantItemDescription.GetViewInfo() as MemoEditViewInfo;

            GraphicsCache cache = new GraphicsCache(_scriptAssistantItemDescription.CreateGraphics());
            int nHeight = descriptionEditViewInfo.CalcHeight(cache, descriptionEditViewInfo.MaskBoxRect.Width);
            ObjectInfoArgs memoEditInfoArgs = new ObjectInfoArgs();
            memoEditInfoArgs.Bounds = new Rectangle(0, 0, descriptionEditViewInfo.ClientRect.Width, nHeight);

            Rectangle rectangle = descriptionEditViewInfo.BorderPainter.CalcBoundsByClientRectangle(memoEditInfoArgs);
            cache.Dispose();

            // The border-inclusive height is compared with the control's height. For example, text
            // measuring 120 pixels in an 80-pixel box turns the scrollbar on.
            _scriptAssistantItemDescription.Properties.ScrollBars = rectangle.Height > _scriptAssistantItemDescription.Height ? ScrollBars.Vertical : ScrollBars.None;
        }

        /// <summary>
        /// Selects the master-tree node registered for the item's full name, and does nothing for
        /// an unknown name. While a search filter is active, the visible matches are clones that
        /// are not in the dictionary, so the selected node may not be one on screen.
        /// </summary>
        public void SelectItem(ScriptAssistantItem item)
        {
            string fullname = item.GetFullName();
            if (_treeNodeDictionary.ContainsKey(fullname))
            {
                TreeNode node = _treeNodeDictionary[fullname];
                _scriptAssistantObjectTree.SelectNode(node);
            }
        }

        #endregion Other Public Methods

       
        #region Event Handlers

     
        private void ScriptAssistantObjectTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node != null)
            {
                // Only a double-click on the node that is already selected inserts anything.
                if (e.Node == _scriptAssistantObjectTree.SelectedNode)
                {
                    ScriptAssistantItem item = _itemDictionary[e.Node.Name];

                    if (Insert != null && item != null && item.IsFolder == false)
                    {
                        Insert(sender, new ScriptAssistantEventArgs(item));
                    }
                }
            }
        }

        private void ScriptAssistantInsertButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TreeNode node = _scriptAssistantObjectTree.SelectedNode;
            if (node != null)
            {
                // The same checks apply as for double-click: an item must be found and must not be
                // a folder, and someone must be subscribed to Insert.
                ScriptAssistantItem item = _itemDictionary[node.Name];
                if (Insert != null && item != null && item.IsFolder == false)
                {
                    Insert(sender, new ScriptAssistantEventArgs(item));
                }
            }
        }

        /// <summary>
        /// Reads SelectedNode rather than e, so DisplayNodes can call it directly after a rebuild.
        /// </summary>
        private void ScriptAssistantObjectTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = _scriptAssistantObjectTree.SelectedNode;
            if (node == null)
            {
                _scriptAssistantItemDescription.Text = String.Empty;
                return;
            }
            ScriptAssistantItem item = _itemDictionary[node.Name];
            if (item != null)
            {
                _scriptAssistantItemDescription.Text = item.Description;
            }
            else
            {
                _scriptAssistantItemDescription.Text = String.Empty;
            }

        }

        private void ScriptAssistantObjectTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            ScriptAssistantItem item = _itemDictionary[e.Node.Name];
            // Only plain Folder items switch between the open and closed images. Class, enum and
            // library folders keep their own icons.
            if (item != null && item.ItemType == ScriptAssistantItem.ScriptAssistantItemType.Folder)
            {
                e.Node.ImageIndex = 1;
                e.Node.SelectedImageIndex = 1;
            }
        }

        private void ScriptAssistantObjectTree_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            ScriptAssistantItem item = _itemDictionary[e.Node.Name];
            if (item != null && item.ItemType == ScriptAssistantItem.ScriptAssistantItemType.Folder)
            {
                e.Node.ImageIndex = 0;
                e.Node.SelectedImageIndex = 0;
            }
        }

        private void ScriptAssistantObjectTree_MouseDown(object sender, MouseEventArgs e)
        {

            // UI100270 TreeView ScrollBar is expanded and Collapsed when we right clicked. Hence suspending tree update event set.
            _scriptAssistantObjectTree.BeginUpdate();

        }

        private void ScriptAssistantObjectTree_MouseUp(object sender, MouseEventArgs e)
        {
            _scriptAssistantObjectTree.EndUpdate();           
        }

        private void SearchEditBox_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // While the search box is being edited, the in-place editor holds the text, so that
            // editor is cleared. Otherwise the bar item's own value is cleared and refreshed.
            DevExpress.XtraEditors.ButtonEdit editor = _scriptAssistantToolbarManager.ActiveEditor as DevExpress.XtraEditors.ButtonEdit;

            if (editor != null)
            {
                editor.EditValue = string.Empty;
            }
            else
            {
                _searchEditBar.EditValue = string.Empty;
                _searchEditBar.Refresh();
            }
            // The changing handler is called directly with an empty value, which resets
            // SearchString and redisplays the full tree.
            SearchEditBox_EditValueChanging(this, new DevExpress.XtraEditors.Controls.ChangingEventArgs(string.Empty, string.Empty));
        }

        // [DE45313] ESC as a shortcut to Cancel
        private void SearchEditBox_KeyDown(object sender, KeyEventArgs e)
        {            
            if (e.KeyCode == Keys.Escape)
            {
                // Escape reuses the clear-button path, and passing null is fine because that
                // handler never reads its event arguments.
                this.SearchEditBox_ButtonClick(this, null);
                e.Handled = true;
            }
        }

        private void SearchEditBox_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // NewValue is the pending text, so the tree is rebuilt on every keystroke. Anything
            // that is not a string counts as an empty search.
            string searchText = e.NewValue as string;
            if (searchText == null)
            {
                searchText = String.Empty;
            }

            // Remember the search text
            SearchString = searchText;
            
            DisplayNodes(searchText);
        }

        private void ScriptAssistantItemDescription_TextChanged(object sender, EventArgs e)
        {
            // New text can change the needed height, so the scrollbar decision is made again.
            UpdateDescriptionScrollbar();
        }

        private void ScriptAssistantItemDescription_SizeChanged(object sender, EventArgs e)
        {
            // A new size changes both the wrap width and the available height, so the scrollbar
            // decision is made again.
            UpdateDescriptionScrollbar();
        }

        #endregion Event Handlers

        private void ScriptAssistantUserControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The help path is relative and localised, and it is stored in HelpUtility before the
            // topic is opened.
            HelpUtility.HelpPath = HelpUtility.GetLocalizedHelpFilePath("Help\\BTVBScript.chm");
            HelpUtility.ShowTopic(this, "se_script_assist_pane.htm");
            // Marking the event handled stops it from bubbling up to parent controls.
            hlpevent.Handled = true;
        }

    }
}
