/*
 * Provides a modal dialog for managing a collection of scale definitions, along with the
 * user-defined (not built-in) scale models and protocols kept in a separate depot. The constructor
 * clones the depots it is given, and the dialog edits those copies; the caller reads the results
 * back through the ScalesDepot, ScaleModelsDepot and SelectedScale properties. Each sub-dialog is
 * handed clones. When it returns OK, its depots replace the form's, and Reload rebuilds all three
 * list boxes and restores their selections. The models and protocols tabs are shown only while
 * they have entries, and the _updatingScaleListBox flag keeps selection handlers quiet during a
 * rebuild.
 */
namespace Seagull.Scales.Configuration
{
    using System;
    using System.Windows.Forms;
    using Seagull.Framework;
    using Seagull.Framework.Utility;
    using Seagull.Framework.Controls;
    using System.ComponentModel;
    using System.Collections.Generic;

    public class ScaleSetupForm : FrameworkForm
    {
        private IContainer components;
        private TableLayoutPanel installedScalesTableLayoutPanel;
        private Button helpButton;
        private Button cancelButton;
        private Button okButton;
        private Button addScaleButton;
        private Button propertiesButton;
        private Button deleteButton;
        private ListBox scaleListBox;
        private TableLayoutPanel mainTableLayoutPanel;
        private FlowLayoutPanel bottomFlowLayoutPanel;
        private Button copyScaleButton;
        private TabControl scaleSetupTabControl;
        private TabPage installedScalesTabPage;
        private TabPage userDefinedModelsTabPage;
        private TabPage userDefinedProtocolsTabPage;
        private TableLayoutPanel userDefinedModelsTableLayoutPanel;
        private Button editUserDefinedModelsButton;
        private ListBox userDefinedModelsListBox;
        private Button deleteUserDefinedModelsButton;
        private TableLayoutPanel userDefinedProtocolsTableLayoutPanel;
        private Button editUserDefinedProtocolButton;
        private ListBox userDefinedProtocolsListBox;
        private Button deleteUserDefinedProtocolButton;

        /// <summary>
        /// Releases the designer's component container only when disposing explicitly, then lets
        /// the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the control tree with layout suspended until every child is placed, and takes
        /// text and sizes from the form's resources. The OK and Cancel buttons carry DialogResult
        /// values and are the Accept and Cancel buttons, so Enter, Esc or a click closes the modal
        /// dialog without a handler. All three list boxes are Sorted, so their item order follows
        /// display text, not depot order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScaleSetupForm));
            this.installedScalesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.addScaleButton = new System.Windows.Forms.Button();
            this.propertiesButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.scaleListBox = new System.Windows.Forms.ListBox();
            this.copyScaleButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.bottomFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.scaleSetupTabControl = new System.Windows.Forms.TabControl();
            this.installedScalesTabPage = new System.Windows.Forms.TabPage();
            this.userDefinedModelsTabPage = new System.Windows.Forms.TabPage();
            this.userDefinedModelsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.editUserDefinedModelsButton = new System.Windows.Forms.Button();
            this.userDefinedModelsListBox = new System.Windows.Forms.ListBox();
            this.deleteUserDefinedModelsButton = new System.Windows.Forms.Button();
            this.userDefinedProtocolsTabPage = new System.Windows.Forms.TabPage();
            this.userDefinedProtocolsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.editUserDefinedProtocolButton = new System.Windows.Forms.Button();
            this.userDefinedProtocolsListBox = new System.Windows.Forms.ListBox();
            this.deleteUserDefinedProtocolButton = new System.Windows.Forms.Button();
            this.installedScalesTableLayoutPanel.SuspendLayout();
            this.mainTableLayoutPanel.SuspendLayout();
            this.bottomFlowLayoutPanel.SuspendLayout();
            this.scaleSetupTabControl.SuspendLayout();
            this.installedScalesTabPage.SuspendLayout();
            this.userDefinedModelsTabPage.SuspendLayout();
            this.userDefinedModelsTableLayoutPanel.SuspendLayout();
            this.userDefinedProtocolsTabPage.SuspendLayout();
            this.userDefinedProtocolsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // installedScalesTableLayoutPanel
            // 
            resources.ApplyResources(this.installedScalesTableLayoutPanel, "installedScalesTableLayoutPanel");
            this.installedScalesTableLayoutPanel.Controls.Add(this.addScaleButton, 0, 1);
            this.installedScalesTableLayoutPanel.Controls.Add(this.propertiesButton, 1, 1);
            this.installedScalesTableLayoutPanel.Controls.Add(this.deleteButton, 3, 1);
            this.installedScalesTableLayoutPanel.Controls.Add(this.scaleListBox, 0, 0);
            this.installedScalesTableLayoutPanel.Controls.Add(this.copyScaleButton, 2, 1);
            this.installedScalesTableLayoutPanel.Name = "installedScalesTableLayoutPanel";
            // 
            // addScaleButton
            // 
            resources.ApplyResources(this.addScaleButton, "addScaleButton");
            this.addScaleButton.Name = "addScaleButton";
            this.addScaleButton.UseVisualStyleBackColor = true;
            this.addScaleButton.Click += new System.EventHandler(this.newScaleButton_Click);
            // 
            // propertiesButton
            // 
            resources.ApplyResources(this.propertiesButton, "propertiesButton");
            this.propertiesButton.Name = "propertiesButton";
            this.propertiesButton.UseVisualStyleBackColor = true;
            this.propertiesButton.Click += new System.EventHandler(this.propertiesButton_Click);
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // scaleListBox
            // 
            this.installedScalesTableLayoutPanel.SetColumnSpan(this.scaleListBox, 4);
            resources.ApplyResources(this.scaleListBox, "scaleListBox");
            this.scaleListBox.FormattingEnabled = true;
            this.scaleListBox.Name = "scaleListBox";
            this.scaleListBox.Sorted = true;
            this.scaleListBox.SelectedIndexChanged += new System.EventHandler(this.scaleListBox_SelectedIndexChanged);
            // 
            // copyScaleButton
            // 
            resources.ApplyResources(this.copyScaleButton, "copyScaleButton");
            this.copyScaleButton.Name = "copyScaleButton";
            this.copyScaleButton.UseVisualStyleBackColor = true;
            this.copyScaleButton.Click += new System.EventHandler(this.copyScaleButton_Click);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.bottomFlowLayoutPanel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.scaleSetupTabControl, 0, 0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // bottomFlowLayoutPanel
            // 
            resources.ApplyResources(this.bottomFlowLayoutPanel, "bottomFlowLayoutPanel");
            this.bottomFlowLayoutPanel.Controls.Add(this.helpButton);
            this.bottomFlowLayoutPanel.Controls.Add(this.cancelButton);
            this.bottomFlowLayoutPanel.Controls.Add(this.okButton);
            this.bottomFlowLayoutPanel.Name = "bottomFlowLayoutPanel";
            // 
            // scaleSetupTabControl
            // 
            this.scaleSetupTabControl.Controls.Add(this.installedScalesTabPage);
            this.scaleSetupTabControl.Controls.Add(this.userDefinedModelsTabPage);
            this.scaleSetupTabControl.Controls.Add(this.userDefinedProtocolsTabPage);
            resources.ApplyResources(this.scaleSetupTabControl, "scaleSetupTabControl");
            this.scaleSetupTabControl.Name = "scaleSetupTabControl";
            this.scaleSetupTabControl.SelectedIndex = 0;
            // 
            // installedScalesTabPage
            // 
            this.installedScalesTabPage.Controls.Add(this.installedScalesTableLayoutPanel);
            resources.ApplyResources(this.installedScalesTabPage, "installedScalesTabPage");
            this.installedScalesTabPage.Name = "installedScalesTabPage";
            this.installedScalesTabPage.UseVisualStyleBackColor = true;
            // 
            // userDefinedModelsTabPage
            // 
            this.userDefinedModelsTabPage.Controls.Add(this.userDefinedModelsTableLayoutPanel);
            resources.ApplyResources(this.userDefinedModelsTabPage, "userDefinedModelsTabPage");
            this.userDefinedModelsTabPage.Name = "userDefinedModelsTabPage";
            this.userDefinedModelsTabPage.UseVisualStyleBackColor = true;
            // 
            // userDefinedModelsTableLayoutPanel
            // 
            resources.ApplyResources(this.userDefinedModelsTableLayoutPanel, "userDefinedModelsTableLayoutPanel");
            this.userDefinedModelsTableLayoutPanel.Controls.Add(this.editUserDefinedModelsButton, 0, 1);
            this.userDefinedModelsTableLayoutPanel.Controls.Add(this.userDefinedModelsListBox, 0, 0);
            this.userDefinedModelsTableLayoutPanel.Controls.Add(this.deleteUserDefinedModelsButton, 1, 1);
            this.userDefinedModelsTableLayoutPanel.Name = "userDefinedModelsTableLayoutPanel";
            // 
            // editUserDefinedModelsButton
            // 
            resources.ApplyResources(this.editUserDefinedModelsButton, "editUserDefinedModelsButton");
            this.editUserDefinedModelsButton.Name = "editUserDefinedModelsButton";
            this.editUserDefinedModelsButton.UseVisualStyleBackColor = true;
            this.editUserDefinedModelsButton.Click += new System.EventHandler(this.editUserDefinedModelsButton_Click);
            // 
            // userDefinedModelsListBox
            // 
            this.userDefinedModelsTableLayoutPanel.SetColumnSpan(this.userDefinedModelsListBox, 2);
            resources.ApplyResources(this.userDefinedModelsListBox, "userDefinedModelsListBox");
            this.userDefinedModelsListBox.FormattingEnabled = true;
            this.userDefinedModelsListBox.Name = "userDefinedModelsListBox";
            this.userDefinedModelsListBox.Sorted = true;
            this.userDefinedModelsListBox.SelectedIndexChanged += new System.EventHandler(this.userDefinedModelsListBox_SelectedIndexChanged);
            // 
            // deleteUserDefinedModelsButton
            // 
            resources.ApplyResources(this.deleteUserDefinedModelsButton, "deleteUserDefinedModelsButton");
            this.deleteUserDefinedModelsButton.Name = "deleteUserDefinedModelsButton";
            this.deleteUserDefinedModelsButton.UseVisualStyleBackColor = true;
            this.deleteUserDefinedModelsButton.Click += new System.EventHandler(this.deleteUserDefinedModelsButton_Click);
            // 
            // userDefinedProtocolsTabPage
            // 
            this.userDefinedProtocolsTabPage.Controls.Add(this.userDefinedProtocolsTableLayoutPanel);
            resources.ApplyResources(this.userDefinedProtocolsTabPage, "userDefinedProtocolsTabPage");
            this.userDefinedProtocolsTabPage.Name = "userDefinedProtocolsTabPage";
            this.userDefinedProtocolsTabPage.UseVisualStyleBackColor = true;
            // 
            // userDefinedProtocolsTableLayoutPanel
            // 
            resources.ApplyResources(this.userDefinedProtocolsTableLayoutPanel, "userDefinedProtocolsTableLayoutPanel");
            this.userDefinedProtocolsTableLayoutPanel.Controls.Add(this.editUserDefinedProtocolButton, 0, 1);
            this.userDefinedProtocolsTableLayoutPanel.Controls.Add(this.userDefinedProtocolsListBox, 0, 0);
            this.userDefinedProtocolsTableLayoutPanel.Controls.Add(this.deleteUserDefinedProtocolButton, 1, 1);
            this.userDefinedProtocolsTableLayoutPanel.Name = "userDefinedProtocolsTableLayoutPanel";
            // 
            // editUserDefinedProtocolButton
            // 
            resources.ApplyResources(this.editUserDefinedProtocolButton, "editUserDefinedProtocolButton");
            this.editUserDefinedProtocolButton.Name = "editUserDefinedProtocolButton";
            this.editUserDefinedProtocolButton.UseVisualStyleBackColor = true;
            this.editUserDefinedProtocolButton.Click += new System.EventHandler(this.editUserDefinedProtocolButton_Click);
            // 
            // userDefinedProtocolsListBox
            // 
            this.userDefinedProtocolsTableLayoutPanel.SetColumnSpan(this.userDefinedProtocolsListBox, 2);
            resources.ApplyResources(this.userDefinedProtocolsListBox, "userDefinedProtocolsListBox");
            this.userDefinedProtocolsListBox.FormattingEnabled = true;
            this.userDefinedProtocolsListBox.Name = "userDefinedProtocolsListBox";
            this.userDefinedProtocolsListBox.Sorted = true;
            this.userDefinedProtocolsListBox.SelectedIndexChanged += new System.EventHandler(this.userDefinedProtocolsListBox_SelectedIndexChanged);
            // 
            // deleteUserDefinedProtocolButton
            // 
            resources.ApplyResources(this.deleteUserDefinedProtocolButton, "deleteUserDefinedProtocolButton");
            this.deleteUserDefinedProtocolButton.Name = "deleteUserDefinedProtocolButton";
            this.deleteUserDefinedProtocolButton.UseVisualStyleBackColor = true;
            this.deleteUserDefinedProtocolButton.Click += new System.EventHandler(this.deleteUserDefinedProtocolButton_Click);
            // 
            // ScaleSetupForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScaleSetupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ScaleSetupForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(ScaleSetupForm_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ScaleSetupForm_HelpRequested);
            this.installedScalesTableLayoutPanel.ResumeLayout(false);
            this.installedScalesTableLayoutPanel.PerformLayout();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.bottomFlowLayoutPanel.ResumeLayout(false);
            this.bottomFlowLayoutPanel.PerformLayout();
            this.scaleSetupTabControl.ResumeLayout(false);
            this.installedScalesTabPage.ResumeLayout(false);
            this.installedScalesTabPage.PerformLayout();
            this.userDefinedModelsTabPage.ResumeLayout(false);
            this.userDefinedModelsTabPage.PerformLayout();
            this.userDefinedModelsTableLayoutPanel.ResumeLayout(false);
            this.userDefinedModelsTableLayoutPanel.PerformLayout();
            this.userDefinedProtocolsTabPage.ResumeLayout(false);
            this.userDefinedProtocolsTabPage.PerformLayout();
            this.userDefinedProtocolsTableLayoutPanel.ResumeLayout(false);
            this.userDefinedProtocolsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Used only once, by the Load handler, to pick the first scale to select.
        /// </summary>
        private string _initialScaleName;
        private ScalesDepot _scalesDepot;
        private ScaleModelsDepot _scaleModelsDepot;
        private ScaleDefinition _selectedScale;
        /// <summary>
        /// Guards the SelectedIndexChanged handlers of all three list boxes, not only the scale
        /// list, while Reload clears and refills them.
        /// </summary>
        private bool _updatingScaleListBox;

        /// <summary>
        /// A null depot is replaced by an empty one, and a non-null depot is cloned, so both fields
        /// are never null afterwards.
        /// </summary>
        public ScaleSetupForm(
            string selectedScaleName,
            ScalesDepot scalesDepot,
            ScaleModelsDepot scaleModelsDepot)
        {
            _initialScaleName = selectedScaleName;
            _scalesDepot = scalesDepot == null ? new ScalesDepot() : (ScalesDepot)scalesDepot.Clone();
            _scaleModelsDepot = scaleModelsDepot == null ? new ScaleModelsDepot() : (ScaleModelsDepot)scaleModelsDepot.Clone();

            InitializeComponent();

            // Must follow InitializeComponent, because Name is assigned there and serves as the
            // key for the saved window position.
            WindowUtility.LoadPosition(this, Name);
        }

        public ScalesDepot ScalesDepot => _scalesDepot;

        public ScaleModelsDepot ScaleModelsDepot => _scaleModelsDepot;

        public ScaleDefinition SelectedScale => _selectedScale;

        /// <summary>
        /// Yields null when no scale is selected, for example after the last scale is deleted.
        /// </summary>
        public string SelectedScaleName => (_selectedScale == null) ? null : _selectedScale.ScaleName;

        /// <summary>
        /// Refreshes all three button groups; the add button is never disabled.
        /// </summary>
        private void UpdateButtons()
        {
            UpdateScaleButtons();
            UpdateModelButtons();
            UpdateProtocolButtons();
        }

        /// <summary>
        /// The properties, copy and delete buttons need a selected scale; each of their handlers
        /// also checks the selection again.
        /// </summary>
        private void UpdateScaleButtons()
        {
            bool enabled = (scaleListBox.SelectedItem != null);
            propertiesButton.Enabled = enabled;
            copyScaleButton.Enabled = enabled;
            deleteButton.Enabled = enabled;
        }

        private void UpdateModelButtons()
        {
            bool enabled = (userDefinedModelsListBox.SelectedItem != null);
            editUserDefinedModelsButton.Enabled = enabled;
            deleteUserDefinedModelsButton.Enabled = enabled;
        }

        private void UpdateProtocolButtons()
        {
            bool enabled = (userDefinedProtocolsListBox.SelectedItem != null);
            editUserDefinedProtocolButton.Enabled = enabled;
            deleteUserDefinedProtocolButton.Enabled = enabled;
        }

        /// <summary>
        /// Returns a scale name that derived from the original name
        /// </summary>
        /// <param name="originalName">Original scale name</param>
        /// <returns>Derived name</returns>
        private string GetDefaultScaleCopyName(string originalName)
        {
            // The first candidate uses the DefaultScaleCopyName format with the original name.
            // Every existing scale is compared with it by an invariant-culture, case-insensitive
            // comparison, and the scan restarts on every hit. For example, if the first two
            // candidates are both taken, count goes to 2 and then 3, and the third candidate is
            // returned.
            int count = 1;
            string newDefName = String.Format(Properties.Resources.DefaultScaleCopyName, originalName);
            bool nameExist = true;
            while (nameExist)
            {
                nameExist = false;
                foreach (ScaleDefinition def in _scalesDepot.Scales)
                {
                    if (StringUtility.EqualInvariantCultureIgnoreCase(def.ScaleName, newDefName))
                    {
                        // The name already exists
                        nameExist = true;
                        break;
                    }
                }

                if (nameExist)
                {
                    // The pre-increment makes the first numbered candidate use 2, passed as the
                    // first format argument and the original name as the second.
                    newDefName = String.Format(Properties.Resources.DefaultScaleCopyName2, ++count, originalName);
                }
            }

            return newDefName;
        }

        /// <summary>
        /// A null name argument means keep whatever is currently selected in that list. An empty
        /// string means select nothing. Names are matched with a case-sensitive ==, and only the
        /// first match in depot order is selected.
        /// </summary>
        private void Reload(string selectedScaleName, string selectedModelName, string selectedProtocolName)
        {
            // Set before the list is cleared so the selection handler cannot overwrite
            // _selectedScale while items are removed and re-added.
            _updatingScaleListBox = true;
            scaleSetupTabControl.SuspendLayout();

            ScaleDefinition selScale = scaleListBox.SelectedItem as ScaleDefinition;
            if (selectedScaleName == null && selScale != null)
            {
                selectedScaleName = selScale.ScaleName;
            }

            // Here the flag means "stop looking". It starts true when there is no name to find,
            // which leaves _selectedScale null, and it is set true on the first match so a later
            // duplicate name does not move the selection.
            bool updateSelectedScale = String.IsNullOrEmpty(selectedScaleName);
            _selectedScale = null;
            scaleListBox.BeginUpdate();
            scaleListBox.Items.Clear();

            foreach (ScaleDefinition scale in _scalesDepot.Scales)
            {
                scaleListBox.Items.Add(scale);
                if (!updateSelectedScale && scale.ScaleName == selectedScaleName)
                {
                    scaleListBox.SelectedItem = scale;
                    _selectedScale = scale;
                    updateSelectedScale = true;
                }
            }

            scaleListBox.EndUpdate();

            // Find a model to select
            ScaleModel selModel = userDefinedModelsListBox.SelectedItem as ScaleModel;
            if (selectedModelName == null && selModel != null)
            {
                selectedModelName = selModel.Name;
            }

            // The same flag is reused for the models list and reset from the model name. The
            // protocol pass further down works the same way.
            updateSelectedScale = String.IsNullOrEmpty(selectedModelName);
            userDefinedModelsListBox.BeginUpdate();
            userDefinedModelsListBox.Items.Clear();

            foreach (KeyValuePair<string, ScaleModel> kvp in _scaleModelsDepot.ModelsMap)
            {
                // Built-in models stay in the depot but are never listed, so they cannot be edited
                // or deleted here.
                if (!kvp.Value.BuiltIn)
                {
                    userDefinedModelsListBox.Items.Add(kvp.Value);
                    if (!updateSelectedScale && kvp.Value.Name == selectedModelName)
                    {
                        userDefinedModelsListBox.SelectedItem = kvp.Value;
                        updateSelectedScale = true;
                    }
                }
            }

            userDefinedModelsListBox.EndUpdate();
            
            // Called after the list is filled, because tab visibility depends on the final item
            // count.
            ShowHideModelsTabPage();
            
            // Find a protocol to select
            ProtocolBase selProtocol = userDefinedProtocolsListBox.SelectedItem as ProtocolBase;
            if (selectedProtocolName == null && selProtocol != null)
            {
                selectedProtocolName = selProtocol.Name;
            }

            updateSelectedScale = String.IsNullOrEmpty(selectedProtocolName);
            userDefinedProtocolsListBox.BeginUpdate();
            userDefinedProtocolsListBox.Items.Clear();
            
            foreach (KeyValuePair<string, ProtocolBase> kvp in _scaleModelsDepot.ScaleProtocolsMap)
            {
                if (!kvp.Value.BuiltIn)
                {
                    userDefinedProtocolsListBox.Items.Add(kvp.Value);
                    if (!updateSelectedScale && kvp.Value.Name == selectedProtocolName)
                    {
                        userDefinedProtocolsListBox.SelectedItem = kvp.Value;
                        updateSelectedScale = true;
                    }
                }
            }

            userDefinedProtocolsListBox.EndUpdate();
            
            ShowHideProtocolsTabPage();

            scaleSetupTabControl.ResumeLayout();
            // Cleared before UpdateButtons, which reads the list selections directly to enable the
            // buttons.
            _updatingScaleListBox = false;
            UpdateButtons();
        }

        /// <summary>
        /// Shows/hides user defined models tab page based on number of items in the scale models list box
        /// </summary>
        private void ShowHideModelsTabPage()
        {
            if (userDefinedModelsListBox.Items.Count > 0)
            {
                // The lookup by Name returns null when the page is not in the collection.
                // Inserting at index 1 keeps the page between the installed scales tab and the
                // protocols tab.
                if (scaleSetupTabControl.TabPages[userDefinedModelsTabPage.Name] == null)
                {
                    scaleSetupTabControl.TabPages.Insert(1, userDefinedModelsTabPage);
                }
            }
            else
            {
                scaleSetupTabControl.TabPages.Remove(userDefinedModelsTabPage);
            }
        }

        /// <summary>
        /// Shows/hides user defined protocols tab page based on number of items in the protocols list box
        /// </summary>
        private void ShowHideProtocolsTabPage()
        {
            if (userDefinedProtocolsListBox.Items.Count > 0)
            {
                // Appending at the end keeps the protocols tab last.
                if (scaleSetupTabControl.TabPages[userDefinedProtocolsTabPage.Name] == null)
                {
                    scaleSetupTabControl.TabPages.Add(userDefinedProtocolsTabPage);
                }
            }
            else
            {
                scaleSetupTabControl.TabPages.Remove(userDefinedProtocolsTabPage);
            }
        }

        /// <summary>
        /// With no scales, the add wizard opens immediately. If it is cancelled, Reload is not run,
        /// and the final UpdateButtons still sets the buttons from the empty lists.
        /// </summary>
        private void ScaleSetupForm_Load(object sender, EventArgs e)
        {
            if (_scalesDepot.Scales.Count > 0)
            {
                Reload(_initialScaleName, null, null);
            }
            else
            {
                newScaleButton_Click(sender, e);
            }

            UpdateButtons();
        }

        /// <summary>
        /// The dialog gets clones, so cancelling it discards its edits; only OK adopts them through
        /// OnScaleModified.
        /// </summary>
        private void propertiesButton_Click(object sender, EventArgs e)
        {
            _selectedScale = scaleListBox.SelectedItem as ScaleDefinition;
            if (_selectedScale != null)
            {
                ScalePropertiesForm dlg = new ScalePropertiesForm(
                    _selectedScale.ScaleName,
                    _scalesDepot.Clone() as ScalesDepot,
                    _scaleModelsDepot.Clone() as ScaleModelsDepot,
                    ScalePropertiesForm.InitialTab.GeneralTab);

                DialogResult res = dlg.ShowDialog();
                if (res == DialogResult.OK)
                {
                    OnScaleModified(dlg);
                }
            }
        }

        /// <summary>
        /// The copy exists only in a cloned depot passed to the dialog, which opens on the
        /// connection tab. Cancelling therefore leaves the form's depot without the copy.
        /// </summary>
        private void copyScaleButton_Click(object sender, EventArgs e)
        {
            _selectedScale = scaleListBox.SelectedItem as ScaleDefinition;
            if (_selectedScale != null)
            {
                ScaleDefinition newDef = _selectedScale.Clone() as ScaleDefinition;
                newDef.ScaleName = GetDefaultScaleCopyName(_selectedScale.ScaleName);

                ScalesDepot newScalesDepot = _scalesDepot.Clone() as ScalesDepot;
                newScalesDepot.Scales.Add(newDef);

                ScalePropertiesForm dlg = new ScalePropertiesForm(
                    newDef.ScaleName,
                    newScalesDepot,
                    _scaleModelsDepot.Clone() as ScaleModelsDepot,
                    ScalePropertiesForm.InitialTab.ConnectionTab);

                DialogResult res = dlg.ShowDialog();
                if (res == DialogResult.OK)
                {
                    OnScaleModified(dlg);
                }
            }
        }

        /// <summary>
        /// Adopts the dialog's depots whole rather than merging them. It then reselects the
        /// dialog's definition by name, so that definition must not be null.
        /// </summary>
        private void OnScaleModified(ScalePropertiesForm scalePropertiesForm)
        {
            _scalesDepot = scalePropertiesForm.ScalesDepot;
            _scaleModelsDepot = scalePropertiesForm.ScaleModelsDepot;
            _selectedScale = scalePropertiesForm.ScaleDefinition;
            Reload(_selectedScale.ScaleName, null, null);
        }

        /// <summary>
        /// On OK, the wizard's depots replace the form's and the added scale becomes the selection.
        /// On Cancel, nothing in this form changes.
        /// </summary>
        private void newScaleButton_Click(object sender, EventArgs e)
        {
            AddScaleWizardForm dlg = new AddScaleWizardForm(
                _scalesDepot.Clone() as ScalesDepot,
                _scaleModelsDepot.Clone() as ScaleModelsDepot);

            DialogResult res = dlg.ShowDialog();
            if (res == DialogResult.OK)
            {
                _selectedScale = dlg.AddedScale;
                _scalesDepot = dlg.ScalesDepot;
                _scaleModelsDepot = dlg.ScaleModelsDepot;
                Reload(_selectedScale.ScaleName, null, null);
            }
        }

        /// <summary>
        /// Tracks only selections made by the user, since Reload sets _selectedScale itself while
        /// the flag is up.
        /// </summary>
        private void scaleListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_updatingScaleListBox)
            {
                _selectedScale = scaleListBox.SelectedItem as ScaleDefinition;
                UpdateScaleButtons();
            }
        }

        /// <summary>
        /// Removes the selected definition from the depot by reference and from the list by index.
        /// Because the list is sorted, Items[0] is the alphabetically first remaining scale.
        /// Assigning it raises SelectedIndexChanged, which updates _selectedScale and the buttons.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show(
                Properties.Resources.ConfirmDeleteScaleMessage,
                Properties.Resources.ConfirmDeleteScaleCaption,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (res == DialogResult.Yes)
            {
                _scalesDepot.Scales.Remove(scaleListBox.SelectedItem as ScaleDefinition);
                int index = scaleListBox.SelectedIndex;
                scaleListBox.Items.RemoveAt(index);
                if (scaleListBox.Items.Count > 0)
                {
                    scaleListBox.SelectedItem = scaleListBox.Items[0];
                }
                else
                {
                    scaleListBox.SelectedItem = null;
                    _selectedScale = null;
                }
            }
        }

        /// <summary>
        /// Routes the button through the same HelpRequested path that the F1 key uses.
        /// </summary>
        private void helpButton_Click(object sender, EventArgs e)
        {
            OnHelpRequested(new HelpEventArgs(MousePosition));
        }

        /// <summary>
        /// Marking the event handled stops it from bubbling up to the parent control.
        /// </summary>
        private void ScaleSetupForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpUtility.ShowTopic(this, "WeighingScaleSetup.html");
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Saves the position under the same key that the constructor loads it from.
        /// </summary>
        private void ScaleSetupForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            WindowUtility.SavePosition(this, Name);
        }

        /// <summary>
        /// A model still referenced by any scale in this form's depot cannot be deleted. The user
        /// gets a stop message instead.
        /// </summary>
        private void deleteUserDefinedModelsButton_Click(object sender, EventArgs e)
        {
            ScaleModel selectedModel = userDefinedModelsListBox.SelectedItem as ScaleModel;
            if (selectedModel != null)
            {
                if (!_scalesDepot.IsModelInUse(selectedModel.Name))
                {
                    string msg = String.Format(Properties.Resources.RemoveScaleModelWarningMessage, selectedModel.Name);
                    DialogResult res = MessageBox.Show(
                        msg,
                        Properties.Resources.RemoveScaleModelWarningCaption,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                    if (res == DialogResult.Yes)
                    {
                        _scaleModelsDepot.ModelsMap.Remove(selectedModel.Name);
                        int index = userDefinedModelsListBox.SelectedIndex;

                        // Select the next model on the list if possible
                        if (index >= userDefinedModelsListBox.Items.Count - 1)
                        {
                            index = userDefinedModelsListBox.Items.Count - 2;
                        }

                        userDefinedModelsListBox.BeginUpdate();
                        userDefinedModelsListBox.Items.Remove(selectedModel);

                        // Select the next model if available
                        if (index >= 0)
                        {
                            userDefinedModelsListBox.SelectedIndex = index;
                        }

                        userDefinedModelsListBox.EndUpdate();

                        ShowHideModelsTabPage();
                    }
                }
                else
                {
                    string error = String.Format(Properties.Resources.IdsModelInUseErrorMessage, selectedModel.Name);
                    MessageBox.Show(
                        error,
                        Properties.Resources.IdsModelInUseErrorCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                }
            }
        }

        /// <summary>
        /// The dialog edits clones. On OK, the entry is removed under its old name and added under
        /// the possibly new name, so a rename does not leave a stale key. A null scale name in
        /// Reload keeps the current scale selection.
        /// </summary>
        private void editUserDefinedModelsButton_Click(object sender, EventArgs e)
        {
            ScaleModel selectedModel = userDefinedModelsListBox.SelectedItem as ScaleModel;
            if (selectedModel != null)
            {
                ScaleModelPropertiesForm form = new ScaleModelPropertiesForm(
                    _scalesDepot.Clone() as ScalesDepot,
                    ScaleModelsDepot.Clone() as ScaleModelsDepot,
                    selectedModel.Clone() as ScaleModel);
                
                if (form.ShowDialog() == DialogResult.OK)
                {
                    _scalesDepot = form.ScalesDepot;
                    _scaleModelsDepot = form.ScaleModelsDepot;
                    _scaleModelsDepot.ModelsMap.Remove(selectedModel.Name);
                    _scaleModelsDepot.ModelsMap.Add(form.ScaleModel.Name, form.ScaleModel);
                    Reload(null, form.ScaleModel.Name, null);
                }
            }
        }

        /// <summary>
        /// Ignored during Reload. Otherwise it only refreshes the edit and delete buttons for
        /// models.
        /// </summary>
        private void userDefinedModelsListBox_SelectedIndexChanged(
            object sender,
            EventArgs e)
        {
            if (!_updatingScaleListBox)
            {
                UpdateModelButtons();
            }
        }

        /// <summary>
        /// Only UserDefinedProtocol items can be deleted. The in-use check looks at both depots,
        /// because scales and models may both refer to a protocol by name.
        /// </summary>
        private void deleteUserDefinedProtocolButton_Click(object sender, EventArgs e)
        {
            UserDefinedProtocol protocol = userDefinedProtocolsListBox.SelectedItem as UserDefinedProtocol;
            if (protocol != null)
            {
                if (!ScalesDepot.IsProtocolInUse(protocol.Name, _scalesDepot, _scaleModelsDepot))
                {
                    string msg = String.Format(Properties.Resources.RemoveScaleProtocolWarningMessage, protocol.Name);
                    DialogResult res = MessageBox.Show(
                        msg,
                        Properties.Resources.RemoveScaleProtocolWarningCaption,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                    if (res == DialogResult.Yes)
                    {
                        _scaleModelsDepot.ScaleProtocolsMap.Remove(protocol.Name);
                        int index = userDefinedProtocolsListBox.SelectedIndex;

                        // Select the next protocol on the list if possible
                        if (index >= userDefinedProtocolsListBox.Items.Count - 1)
                        {
                            index = userDefinedProtocolsListBox.Items.Count - 2;
                        }

                        userDefinedProtocolsListBox.BeginUpdate();
                        userDefinedProtocolsListBox.Items.Remove(protocol);

                        // Select the next protocol if available
                        if (index >= 0)
                        {
                            userDefinedProtocolsListBox.SelectedIndex = index;
                        }

                        userDefinedProtocolsListBox.EndUpdate();

                        ShowHideProtocolsTabPage();
                    }
                }
                else
                {
                    string error = String.Format(Properties.Resources.IdsProtocolInUseErrorMessage, protocol.Name);
                    MessageBox.Show(
                        error,
                        Properties.Resources.IdsProtocolInUseErrorCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                }
            }
        }

        /// <summary>
        /// The dialog receives the form's own models depot, not a clone. Scale and model references
        /// are renamed from the old name to the new one before the protocol is stored under its new
        /// name through the indexer, which adds or overwrites the entry.
        /// </summary>
        private void editUserDefinedProtocolButton_Click(object sender, EventArgs e)
        {
            UserDefinedProtocol selectedProtocol = userDefinedProtocolsListBox.SelectedItem as UserDefinedProtocol;
            if (selectedProtocol != null)
            {
                UserDefinedProtocolForm dlg = new UserDefinedProtocolForm(
                    selectedProtocol,
                    _scaleModelsDepot);

                DialogResult res = dlg.ShowDialog();
                if (res == DialogResult.OK)
                {
                    ScalesDepot.UpdateScaleProtocolReferences(
                        selectedProtocol.Name,
                        dlg.DefinedProtocol.Name,
                        _scalesDepot,
                        _scaleModelsDepot);

                    _scaleModelsDepot.ScaleProtocolsMap[dlg.DefinedProtocol.Name] = dlg.DefinedProtocol;

                    // The list is updated in place rather than through Reload, so the scale and
                    // model selections are left untouched. The sorted list places the replacement
                    // by its text.
                    userDefinedProtocolsListBox.BeginUpdate();
                    userDefinedProtocolsListBox.Items.Remove(selectedProtocol);
                    userDefinedProtocolsListBox.Items.Add(dlg.DefinedProtocol);
                    userDefinedProtocolsListBox.SelectedItem = dlg.DefinedProtocol;
                    userDefinedProtocolsListBox.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Ignored during Reload. Otherwise it only refreshes the edit and delete buttons for
        /// protocols.
        /// </summary>
        private void userDefinedProtocolsListBox_SelectedIndexChanged(
            object sender,
            EventArgs e)
        {
            if (!_updatingScaleListBox)
            {
                UpdateProtocolButtons();
            }
        }
    }
}
