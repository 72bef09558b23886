/*
 * User control with a central form panel between two DevExpress dock panels: a navigator docked
 * left and an assistant docked right, both run by one DockManager. The constructor tags each dock
 * panel with a PanelType, and the sizing, close and dock handlers read that tag to pick minimum
 * widths and build event arguments. Panel closes and form-panel resizes are passed on to the owner
 * through PanelClosed and FormPanelResized.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;

#endregion

namespace Seagull.Editors.Script
{
    public class EditorPanel : UserControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private DockManager _editorDocManager;
        private BarAndDockingController _editorBarAndDockingController;
        private Panel _formPanel;

        private DockPanel _dockPanel_ScriptAssistant;
        private DockPanel _dockPanel_ScriptNavigator;
        private ControlContainer dockPanel2_Container;
        private ControlContainer dockPanel1_Container;

        /// <summary>
        /// Creates the dock manager, its skinned controller, both dock panels and the form panel,
        /// and wires the handlers below. Init and layout stay suspended until every setting is
        /// applied.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorPanel));
            this._editorDocManager = new global::DevExpress.XtraBars.Docking.DockManager();
            this._editorBarAndDockingController = new global::DevExpress.XtraBars.BarAndDockingController();
            this._dockPanel_ScriptNavigator = new global::DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new global::DevExpress.XtraBars.Docking.ControlContainer();
            this._dockPanel_ScriptAssistant = new global::DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel2_Container = new global::DevExpress.XtraBars.Docking.ControlContainer();
            this._formPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this._editorDocManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._editorBarAndDockingController)).BeginInit();
            this._dockPanel_ScriptNavigator.SuspendLayout();
            this._dockPanel_ScriptAssistant.SuspendLayout();
            this.SuspendLayout();
            // 
            // _editorDocManager
            // 
            this._editorDocManager.Controller = this._editorBarAndDockingController;
            this._editorDocManager.DockingOptions.HideImmediatelyOnAutoHide = true;
            this._editorDocManager.DockingOptions.ShowAutoHideButton = false;
            this._editorDocManager.DockingOptions.ShowMaximizeButton = false;
            this._editorDocManager.Form = this;
            this._editorDocManager.RootPanels.AddRange(new global::DevExpress.XtraBars.Docking.DockPanel[] {
            this._dockPanel_ScriptNavigator,
            this._dockPanel_ScriptAssistant});
            this._editorDocManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraEditors.PanelControl",
            "DevExpress.XtraBars.Bar",
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar"});
            this._editorDocManager.ClosedPanel += new global::DevExpress.XtraBars.Docking.DockPanelEventHandler(this.EditorDocManager_ClosedPanel);
            this._editorDocManager.StartSizing += new global::DevExpress.XtraBars.Docking.StartSizingEventHandler(this.EditorDocManager_StartSizing);
            this._editorDocManager.Sizing += new global::DevExpress.XtraBars.Docking.SizingEventHandler(this.EditorDocManager_Sizing);
            this._editorDocManager.EndSizing += new global::DevExpress.XtraBars.Docking.EndSizingEventHandler(this.EditorDocManager_EndSizing);
            // 
            // _editorBarAndDockingController
            // 
            this._editorBarAndDockingController.LookAndFeel.SkinName = "Seven Classic";
            this._editorBarAndDockingController.LookAndFeel.UseDefaultLookAndFeel = false;
            this._editorBarAndDockingController.PaintStyleName = "Skin";
            this._editorBarAndDockingController.PropertiesBar.AllowLinkLighting = false;
            this._editorBarAndDockingController.PropertiesBar.DefaultGlyphSize = new global::System.Drawing.Size(16, 16);
            this._editorBarAndDockingController.PropertiesBar.DefaultLargeGlyphSize = new global::System.Drawing.Size(32, 32);
            // 
            // _dockPanel_ScriptNavigator
            // 
            this._dockPanel_ScriptNavigator.Controls.Add(this.dockPanel1_Container);
            this._dockPanel_ScriptNavigator.Dock = global::DevExpress.XtraBars.Docking.DockingStyle.Left;
            this._dockPanel_ScriptNavigator.FloatSize = new global::System.Drawing.Size(280, 607);
            this._dockPanel_ScriptNavigator.ID = new global::System.Guid("f41ade56-717b-43eb-be08-5b5afa19a95f");
            resources.ApplyResources(this._dockPanel_ScriptNavigator, "_dockPanel_ScriptNavigator");
            this._dockPanel_ScriptNavigator.Name = "_dockPanel_ScriptNavigator";
            this._dockPanel_ScriptNavigator.OriginalSize = new System.Drawing.Size(280, 200);
            this._dockPanel_ScriptNavigator.DockChanged += new System.EventHandler(this.Panel_DockChanged);
            // 
            // dockPanel1_Container
            // 
            resources.ApplyResources(this.dockPanel1_Container, "dockPanel1_Container");
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            // 
            // _dockPanel_ScriptAssistant
            // 
            this._dockPanel_ScriptAssistant.Controls.Add(this.dockPanel2_Container);
            this._dockPanel_ScriptAssistant.Dock = global::DevExpress.XtraBars.Docking.DockingStyle.Right;
            this._dockPanel_ScriptAssistant.FloatSize = new global::System.Drawing.Size(224, 605);
            this._dockPanel_ScriptAssistant.ID = new global::System.Guid("e66bd9ac-9736-4efb-8f30-d51732437181");
            resources.ApplyResources(this._dockPanel_ScriptAssistant, "_dockPanel_ScriptAssistant");
            this._dockPanel_ScriptAssistant.Name = "_dockPanel_ScriptAssistant";
            this._dockPanel_ScriptAssistant.OriginalSize = new System.Drawing.Size(224, 200);
            this._dockPanel_ScriptAssistant.DockChanged += new System.EventHandler(this.Panel_DockChanged);
            // 
            // dockPanel2_Container
            // 
            resources.ApplyResources(this.dockPanel2_Container, "dockPanel2_Container");
            this.dockPanel2_Container.Name = "dockPanel2_Container";
            // 
            // _formPanel
            // 
            resources.ApplyResources(this._formPanel, "_formPanel");
            this._formPanel.Name = "_formPanel";
            this._formPanel.Resize += new System.EventHandler(this.FormPanel_Resize);
            // 
            // EditorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._formPanel);
            this.Controls.Add(this._dockPanel_ScriptAssistant);
            this.Controls.Add(this._dockPanel_ScriptNavigator);
            this.DoubleBuffered = true;
            this.Name = "EditorPanel";
            ((System.ComponentModel.ISupportInitialize)(this._editorDocManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._editorBarAndDockingController)).EndInit();
            this._dockPanel_ScriptNavigator.ResumeLayout(false);
            this._dockPanel_ScriptAssistant.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public event EventHandler<EditorPanelEventArgs> PanelClosed;

        public event EventHandler<EditorPanelEventArgs> FormPanelResized;

        public EditorPanel()
        {
            _editorPanelOwner = null;
            
            InitializeComponent();

            // The sizing, close and dock handlers cast Tag to PanelType, so these tags must be set
            // before any such event fires. An untagged panel would throw on that cast.
            _dockPanel_ScriptNavigator.Tag = PanelType.ScriptNavigatorPanel;
            _dockPanel_ScriptAssistant.Tag = PanelType.ScriptAssistantPanel;
        }

        private ScriptEditorForm _editorPanelOwner;

        public ScriptEditorForm EditorPanelOwner
        {
            get{ return _editorPanelOwner; }
            set{ _editorPanelOwner = value; }
        }

        public DockManager DockManager
        {
            get { return _editorDocManager; }
        }

        public DockPanel ScriptAssistantPanel
        {
            get { return _dockPanel_ScriptAssistant; }
        }

        public DockPanel ScriptNavigatorPanel
        {
            get { return _dockPanel_ScriptNavigator; }
        }

        public Panel FormPanel
        {
            get { return _formPanel; }
        }

        private void EditorDocManager_StartSizing(object sender, StartSizingEventArgs e)
        {
            // Paired with EndUpdate in EditorDocManager_EndSizing, which runs whether or not the
            // drag was canceled.
            _editorDocManager.BeginUpdate();
        }

        private void EditorDocManager_Sizing(object sender, SizingEventArgs e)
        {
            // Rejects any drag below the minimum width: 280 for the navigator, 200 for the
            // assistant. For example, dragging the navigator to 250 sets Cancel, while dragging it
            // to 300 does not. Other panel types are left alone.
            PanelType type = (PanelType)e.Panel.Tag;
            if (type == PanelType.ScriptNavigatorPanel)
            {
                e.Cancel = (e.NewSize.Width < 280);
            }
            else if (type == PanelType.ScriptAssistantPanel)
            {
                e.Cancel = (e.NewSize.Width < 200);
            }
        }

        private void EditorDocManager_EndSizing(object sender, EndSizingEventArgs e)
        {
            // After a canceled drag, the panel is snapped to exactly its minimum width, 280 or
            // 200, matching the limits checked in Sizing.
            if (e.Canceled)
            {
                PanelType type = (PanelType)e.Panel.Tag;
                if (type == PanelType.ScriptNavigatorPanel)
                {
                    e.Panel.Width = 280;
                }
                else if (type == PanelType.ScriptAssistantPanel)
                {
                    e.Panel.Width = 200;
                }
            }

            _editorDocManager.EndUpdate();
        }

        private void EditorDocManager_ClosedPanel(object sender, DockPanelEventArgs e)
        {
            if (e.Panel == null)
            {
                return;
            }
            
            // Tells PanelClosed subscribers which panel closed, identified by its PanelType tag.
            PanelType theType = (PanelType)e.Panel.Tag;
            EditorPanelEventArgs args = new EditorPanelEventArgs(theType);

            if (PanelClosed != null)
            {
                PanelClosed(this, args);
            }
        }

        private void FormPanel_Resize(object sender, EventArgs e)
        {
            Panel theFormPanel = (Panel)sender;

            if (theFormPanel != null)
            {
                // Reports the panel's client display area rather than its outer bounds, packed
                // into a Point as width and height.
                Point theSize = new Point();
                theSize.X = theFormPanel.DisplayRectangle.Width;
                theSize.Y = theFormPanel.DisplayRectangle.Height;

                EditorPanelEventArgs args = new EditorPanelEventArgs(theSize);

                if (FormPanelResized != null)
                {
                    FormPanelResized(this, args);
                }
            }
        }

        private void Panel_DockChanged(object sender, EventArgs e)
        {
            DockPanel dockPanel = (DockPanel)sender;

            // When a panel is floated, its float form gets the owning ScriptEditorForm as owner,
            // unless an owner is already set.
            if ((dockPanel != null) && (dockPanel.FloatForm != null) && (dockPanel.FloatForm.Owner == null))
            {
                dockPanel.FloatForm.Owner = EditorPanelOwner;
            }

            base.OnDockChanged(e);
        }
    }
}
