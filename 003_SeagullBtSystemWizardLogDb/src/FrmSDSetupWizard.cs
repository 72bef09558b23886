/*
 * Hosts a multi-page wizard in one dialog. On Shown it builds a paginator from the engine's first
 * step and docks that page's control in the content panel. It then forwards activation, resize and
 * idle events to the current page. Back and Next move the paginator and swap the docked control,
 * and Next on a step that cannot advance but is last closes the form. Through the controller
 * interface, other code can lock the buttons and page during work, unlock them and optionally
 * continue navigating, and relabel, enable or hide individual buttons. m_paginator stays null
 * until Shown, so handlers that can fire earlier check it first.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security;
using System.Collections.Generic;

using Seagull.BtSystem.UI;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.Wizard.LogDb.Common;

using BtStrings = Seagull.BtSystem.BtStringResources.BtStrings;
using Seagull.Framework.Controls;

#endregion

namespace Seagull.BtSystem.Wizard.LogDb
    {
    /// <summary>
    /// Acts as the wizard's controller, so steps can drive the form's navigation buttons, busy
    /// state and message display without touching the controls directly.
    /// </summary>
    public class FrmSDSetupWizard : FrameworkForm, IWizardController
        {
        /// <summary>
        /// initialize several controls and class members
        /// </summary>
        public FrmSDSetupWizard()
            {
            m_config = WizardConfiguration.Instance;
            m_logger = Logger.Instance;
            m_msgLogger = new MsgboxLogger();
            WizardFactory wizFact = WizardFactory.Instance;
            // The singleton factory is given this form as its container before InitializeComponent
            // runs and before Shown builds the first step.
            wizFact.Container = this;

            // Set before InitializeComponent, whose AutoScaleMode is Font, so the designer layout
            // is built with the dialog font already applied.
            Font = SystemFonts.DialogFont;

            // Required for the Windows Form Designer
            InitializeComponent();

            // Index-aligned with m_buttonTexts: 0 is Back, 1 is Next, 2 is Cancel.
            // RestoreButtonTexts and the enable and show helpers walk these arrays.
            m_navigationButtons = new Button[] { m_btnBack, m_btnNext, m_btnCancel };
            // Captures the texts as loaded from resources, so ResetNavigationButtons can undo any
            // relabeling done by UpdateNavigationButtons.
            m_buttonTexts = new string[] { m_btnBack.Text, m_btnNext.Text, m_btnCancel.Text };

            // make sure the message area is clear when starting up
            m_lblStatus.Text = string.Empty;
            // The progress picture is shown only between SurrenderControl and ResumeControl.
            m_progress.Visible = false;

            Icon = global::Seagull.BtSystem.UI.Properties.Resources.Database_Setup;
            }

        #region private members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel m_panelButtons;
        private System.Windows.Forms.TableLayoutPanel m_tlpButtons;
        private System.Windows.Forms.Button m_btnBack;
        private System.Windows.Forms.Button m_btnNext;
        private System.Windows.Forms.Button m_btnCancel;
        private UCHorizontalSeparator m_separator;
        private System.Windows.Forms.Panel m_panelContent;
        private Label m_lblStatus;
        private TableLayoutPanel m_statusLayoutPanel;
        private PictureBox m_progress;
        /// <summary>
        /// Null until Shown creates it from the engine's first step; the event handlers guard
        /// against that early window.
        /// </summary>
        private WizardPaginator m_paginator;
        private WizardConfiguration m_config;
        private Logger m_logger;
        private Button[] m_navigationButtons;
        private string[] m_buttonTexts;
        private MsgboxLogger m_msgLogger;

        #endregion

        #region overrides

        /// <summary>
        /// dispose() for designer
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
            {
            if (disposing)
                {
                if (components != null)
                    {
                    components.Dispose();
                    }
                }

            base.Dispose(disposing);
            }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSDSetupWizard));
            this.m_panelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.m_tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.m_btnBack = new System.Windows.Forms.Button();
            this.m_btnNext = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_statusLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_progress = new System.Windows.Forms.PictureBox();
            this.m_lblStatus = new System.Windows.Forms.Label();
            this.m_panelContent = new System.Windows.Forms.Panel();
            this.m_separator = new UCHorizontalSeparator();
            this.m_panelButtons.SuspendLayout();
            this.m_tlpButtons.SuspendLayout();
            this.m_statusLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_progress)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            resources.ApplyResources(this.m_panelButtons, "m_panelButtons");
            this.m_panelButtons.Controls.Add(this.m_tlpButtons, 1, 0);
            this.m_panelButtons.Controls.Add(this.m_statusLayoutPanel, 0, 0);
            this.m_panelButtons.Name = "m_panelButtons";
            // 
            // m_tlpButtons
            // 
            resources.ApplyResources(this.m_tlpButtons, "m_tlpButtons");
            this.m_tlpButtons.Controls.Add(this.m_btnBack, 1, 0);
            this.m_tlpButtons.Controls.Add(this.m_btnNext, 2, 0);
            this.m_tlpButtons.Controls.Add(this.m_btnCancel, 3, 0);
            this.m_tlpButtons.Name = "m_tlpButtons";
            // 
            // m_btnBack
            // 
            resources.ApplyResources(this.m_btnBack, "m_btnBack");
            this.m_btnBack.Name = "m_btnBack";
            this.m_btnBack.UseVisualStyleBackColor = true;
            this.m_btnBack.Click += new System.EventHandler(this.m_btnBack_Click);
            // 
            // m_btnNext
            // 
            resources.ApplyResources(this.m_btnNext, "m_btnNext");
            this.m_btnNext.Name = "m_btnNext";
            this.m_btnNext.UseVisualStyleBackColor = true;
            this.m_btnNext.Click += new System.EventHandler(this.m_btnNext_Click);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_statusLayoutPanel
            // 
            resources.ApplyResources(this.m_statusLayoutPanel, "m_statusLayoutPanel");
            this.m_statusLayoutPanel.Controls.Add(this.m_progress, 0, 0);
            this.m_statusLayoutPanel.Controls.Add(this.m_lblStatus, 0, 0);
            this.m_statusLayoutPanel.Name = "m_statusLayoutPanel";
            // 
            // m_progress
            // 
            resources.ApplyResources(this.m_progress, "m_progress");
            this.m_progress.Image = global::Seagull.BtSystem.Wizard.LogDb.Resources.Progress;
            this.m_progress.Name = "m_progress";
            this.m_progress.TabStop = false;
            // 
            // m_lblStatus
            // 
            resources.ApplyResources(this.m_lblStatus, "m_lblStatus");
            this.m_lblStatus.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_lblStatus.Name = "m_lblStatus";
            //
            // m_panelContent
            //
            resources.ApplyResources(this.m_panelContent, "m_panelContent");
            this.m_panelContent.Name = "m_panelContent";
            // 
            // separator
            // 
            resources.ApplyResources(this.m_separator, "m_separator");
            this.m_separator.Name = "m_separator";
            this.m_separator.TabStop = false;
            // 
            // FrmSDSetupWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_panelContent);
            this.Controls.Add(this.m_separator);
            this.Controls.Add(this.m_panelButtons);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmSDSetupWizard";
            this.ShowIcon = false;
            this.Activated += new System.EventHandler(this.FrmSDSetupWizard_Activated);
            this.Deactivate += new System.EventHandler(this.FrmSDSetupWizard_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmSDSetupWizard_FormClosing);
            this.Shown += new System.EventHandler(this.FrmSDSetupWizard_Shown);
            this.ResizeBegin += new System.EventHandler(this.FrmSDSetupWizard_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.FrmSDSetupWizard_ResizeEnd);
            this.m_panelButtons.ResumeLayout(false);
            this.m_panelButtons.PerformLayout();
            this.m_tlpButtons.ResumeLayout(false);
            this.m_tlpButtons.PerformLayout();
            this.m_statusLayoutPanel.ResumeLayout(false);
            this.m_statusLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_progress)).EndInit();
            this.ResumeLayout(false);

            }
        #endregion

        #region IWizardController

        /// <see cref="IWizardController.SurrenderControl"/>
        public void SurrenderControl()
            {
            m_lblStatus.Text = BtStrings.IDS_WORKING;
            m_progress.Visible = true;
            // Switching TopMost on and then off brings the form to the front without leaving it
            // pinned above other windows.
            TopMost = true;
            TopMost = false;
            // Disabling the button panel greys out all three buttons together but leaves each
            // button's own Enabled value untouched, so re-enabling the panel restores whatever
            // state each button had.
            m_tlpButtons.Enabled = false;
            m_paginator.Current.Page.Enable(false);
            }

        /// <see cref="IWizardController.ResumeControl"/>
        public void ResumeControl(ENavigation direction)
            {
            m_lblStatus.Text = string.Empty;
            m_progress.Visible = false;
            m_tlpButtons.Enabled = true;
            m_paginator.Current.Page.Enable(true);
            // The form is reactivated before any replayed navigation, so the next page appears on
            // a focused window.
            Activate();


            // A Forward or Backward direction replays the matching click with null sender and
            // args, which the click handlers never read; any other value just stays on the current
            // page.
            if (ENavigation.Forward == direction)
                {
                m_btnNext_Click(null, null);
                return;
                }

            if (ENavigation.Backward == direction)
                {
                m_btnBack_Click(null, null);
                return;
                }
            }

        /// <see cref="IWizardController.ResetNavigationButtons"/>
        public void ResetNavigationButtons()
            {
            RestoreButtonTexts();
            EnableAllButtons(true);
            ShowAllButtons(true);

            // The buttons are already visible at this point. The position reset puts Back in
            // column 0 and Next in column 1, undoing the swap that UpdateNavigationButtons may
            // have made.
            SetButtonPositions(true);
            }

        /// <see cref="IWizardController.UpdateNavigationButtons"/>
        public void UpdateNavigationButtons(NavigationButtonEventArgs args)
            {
            // Becomes true if any message in the batch changed a button; only then is the layout
            // rechecked.
            bool bAnyButtonModified = false;
            foreach (NavigationButtonMessage msg in args.Messages)
                {
                bool buttonModified = false;
                switch (msg.Id)
                    {
                    case ENavigationButtons.Forward:
                        buttonModified = UpdateButton(msg, m_btnNext);
                        break;
                    case ENavigationButtons.Backward:
                        buttonModified = UpdateButton(msg, m_btnBack);
                        break;
                    case ENavigationButtons.Cancel:
                        buttonModified = UpdateButton(msg, m_btnCancel);
                        break;
                    }

                // Once true it stays true, so this is an OR over the results of every message.
                bAnyButtonModified = (bAnyButtonModified ? true : buttonModified);
                }

            if (bAnyButtonModified)
                {
                // Only when Next is hidden and Back still shows are the two swapped. Next moves to
                // column 0 and Back to column 1; Next becoming visible again does not undo this,
                // only ResetNavigationButtons does.
                if (!m_btnNext.Visible && m_btnBack.Visible)
                    SetButtonPositions(false);
                }
            }

        /// <see cref="IWizardController.EnableVisibleMessages"/>
        public void EnableVisibleMessages(bool bOnOff)
            {
            if (null != m_msgLogger)
                {
                // Turns the message-box logger's display of messages on or off.
                m_msgLogger.Enabled = bOnOff;
                }
            }

        /// <see cref="IWizardController.ShowWaitMode"/>
        public void ShowWaitMode(bool bOnOff)
            {
            // A form-level cursor, shown while the pointer is over this window.
            Cursor = (bOnOff ? Cursors.WaitCursor : Cursors.Default);
            }

        #endregion

        #region event handlers

        private void FrmSDSetupWizard_Shown(object sender, System.EventArgs e)
            {
            // With no BssHost the full wizard name is the title; otherwise the title is formatted
            // with the default server name.
            if (null == m_config.BssHost)
                {
                Text = BtStrings.IDS_SYSTEM_DATABASE_WIZARD_FULLNAME;
                }
            else
                {
                Text = string.Format(BtStrings.IDS_SYSTEM_DATABASE_WIZARD_TITLE,
                    WizardConfiguration.DefaultServerName);
                }

            // establish wizard step cache contents
            WizardFactory wf = WizardFactory.Instance;
            WizardEngine we = WizardEngine.Instance;

            // Empties the factory's cache before the engine creates the first step that seeds the
            // paginator.
            wf.ClearCache();
            m_paginator = new WizardPaginator(we.CreateFirstStep());

            m_logger.Verbose(string.Format(LogStrings.IDS_ACTIVE_PAGE,
                WizardFactory.GetPageTitle(m_paginator.Current.Id)));

            // The logger receives this window's handle and form before the initialization-error
            // check below.
            Logger.ParentWindow = new Win32Handle(Handle);
            Logger.ParentForm = this;
            // If initialization reported an error, it is shown, with the error list when that list
            // is non-empty, and the form closes. The paginator exists but Begin is never called,
            // and the idle handler is never attached.
            if (null != m_config.InitializationErrorMsg)
                {
                if (0 < m_config.InitializationErrors.Length)
                    SeagullMessage.Show(m_config.InitializationErrorMsg.Value, m_config.InitializationErrors);
                else
                    SeagullMessage.Show(m_config.InitializationErrorMsg.Value);

                Close();
                return;
                }

            // proceed with form initialization
            m_paginator.Begin();
            // A null previous page means there is nothing to remove; the first page's control is
            // simply added.
            ShowActivePage(null, m_paginator.Current.Page);

            // Detached again in FormClosing. It is attached only after m_paginator exists, which
            // is why the idle handler does not null-check m_paginator itself.
            Application.Idle += OnApplicationIdle;
            Cursor.Current = Cursors.Default;

            // center on the primary screen when no start location was given
            if (StartPosition == FormStartPosition.WindowsDefaultLocation)
                Location = new Point(Screen.PrimaryScreen.Bounds.X + (Screen.PrimaryScreen.Bounds.Width - Width) / 2,
                    Screen.PrimaryScreen.Bounds.Y + (Screen.PrimaryScreen.Bounds.Height - Height) / 2);

            // Stops before opacity and activation if the form has already been disposed.
            if (IsDisposed)
                {
                return;
                }

            // make sure form is visible
            if (Opacity == 0)
                Opacity = 100;


            Activate();
            }

        private void FrmSDSetupWizard_FormClosing(object sender, FormClosingEventArgs e)
            {
            Application.Idle -= OnApplicationIdle;
            }

        private void FrmSDSetupWizard_Activated(object sender, System.EventArgs e)
            {
            // Forwarded only when a paginator, a current step and its page all exist, because
            // activation can fire before Shown creates the paginator. The deactivate and resize
            // handlers below follow the same rule.
            if (null != m_paginator &&
                null != m_paginator.Current &&
                null != m_paginator.Current.Page)
                {
                m_paginator.Current.Page.OnFormEvent(EFormNotification.Activate);
                }
            }

        private void FrmSDSetupWizard_Deactivate(object sender, System.EventArgs e)
            {
            if (null != m_paginator &&
                null != m_paginator.Current &&
                null != m_paginator.Current.Page)
                {
                m_paginator.Current.Page.OnFormEvent(EFormNotification.Deactivate);
                }
            }

        private void FrmSDSetupWizard_ResizeBegin(object sender, System.EventArgs e)
            {
            if (null != m_paginator &&
                null != m_paginator.Current &&
                null != m_paginator.Current.Page)
                {
                m_paginator.Current.Page.OnFormEvent(EFormNotification.MoveBegin);
                }
            }

        private void FrmSDSetupWizard_ResizeEnd(object sender, System.EventArgs e)
            {
            if (null != m_paginator &&
                null != m_paginator.Current &&
                null != m_paginator.Current.Page)
                {
                m_paginator.Current.Page.OnFormEvent(EFormNotification.MoveEnd);
                }
            }

        private void OnApplicationIdle(object sender, System.EventArgs e)
            {
            // delay logging of local CONNECTION failure until form is
            // fully initialized and on top
            if (m_config.NeedDelayedConnectionFailedMessage)
                {
                // The flag is cleared before logging, so the connection error is reported once, on
                // the first idle pass after the form is up.
                m_config.NeedDelayedConnectionFailedMessage = false;
                m_logger.Error(BtUiMessages.IDS_CONN_FAILED,
                                m_config.ExistingDataSourceName);
                }

            // Gives the current page a chance to run work on every idle cycle while the form is
            // open.
            if (null != m_paginator.Current &&
                null != m_paginator.Current.Page)
                m_paginator.Current.Page.OnIdle();
            }

        private void m_btnBack_Click(object sender, System.EventArgs e)
            {
            if (null == m_paginator.Current)
                return;

            // The outgoing page is captured before moving, so ShowActivePage can remove its
            // control.
            IWizardPage iPrevious = m_paginator.Current.Page;
            if (m_paginator.Previous())
                {
                ShowActivePage(iPrevious, m_paginator.Current.Page);
                }
            }

        private void m_btnNext_Click(object sender, System.EventArgs e)
            {
            if (null == m_paginator.Current)
                return;

            IWizardPage iPrevious = m_paginator.Current.Page;
            // When Next cannot advance and the current step is the last, the wizard closes. When
            // it cannot advance on any other step, the current page stays.
            if (m_paginator.Next())
                {
                ShowActivePage(iPrevious, m_paginator.Current.Page);
                }
            else if (null != m_paginator.Current && m_paginator.Current.IsLast)
                {
                Close();
                }
            }

        private void m_btnCancel_Click(object sender, System.EventArgs e)
            {
            try
                {
                // Exceptions thrown during closing are ignored, so Cancel never surfaces an error.
                Close();
                }
            catch (Exception)
                {
                // swallow any close exceptions
                }
            }

        #endregion

        #region worker methods

        private void ShowActivePage(IWizardPage iPrevious, IWizardPage iNext)
            {
            // Moving to the same page leaves the panel unchanged, which avoids removing and
            // re-adding one control.
            if (iPrevious == iNext)
                return;

            UserControl activeCtrl = iNext as UserControl;

            // display control for the active page
            m_panelContent.SuspendLayout();

            // remove inactive control from the form
            if (null != iPrevious)
                {
                // The outgoing page's control is removed while layout is suspended, so the panel
                // lays out only once, in ResumeLayout below.
                m_panelContent.Controls.Remove(iPrevious as Control);
                }

            m_panelContent.Controls.Add(activeCtrl);
            // Fills the content panel, between the separator and the button row.
            activeCtrl.Dock = DockStyle.Fill;

            m_panelContent.ResumeLayout(true);
            }

        private void RestoreButtonTexts()
            {
            for (int n = 0; n < m_navigationButtons.Length; ++n)
                {
                // Stops at the shorter array, although the constructor gives both arrays three
                // entries.
                if (n >= m_buttonTexts.Length)
                    break;
                m_navigationButtons[n].Text = m_buttonTexts[n];
                }
            }

        private void EnableAllButtons(bool bOnOff)
            {
            foreach (Button b in m_navigationButtons)
                {
                b.Enabled = bOnOff;
                }
            }

        private void ShowAllButtons(bool bOnOff)
            {
            foreach (Button b in m_navigationButtons)
                {
                b.Visible = bOnOff;
                }
            }

        private bool UpdateButton(NavigationButtonMessage msg, Button button)
            {
            bool modified = false;

            // A null or empty Text leaves the label alone. A new text counts as a change; for
            // example, "Finish" on a button reading "Next" returns true.
            if (!string.IsNullOrEmpty(msg.Text) &&
                button.Text != msg.Text)
                {
                button.Text = msg.Text;
                modified = true;
                }

            // Enabled and Visible are nullable: null means leave the button as it is. A value
            // equal to the current state writes nothing and reports no modification.
            if (null != msg.Enabled)
                {
                if (button.Enabled != msg.Enabled || null == msg.Enabled)
                    {
                    button.Enabled = (bool)msg.Enabled;
                    modified = true;
                    }
                }

            if (null != msg.Visible)
                {
                if (button.Visible != msg.Visible || null == msg.Visible)
                    {
                    button.Visible = (bool)msg.Visible;
                    modified = true;
                    }
                }

            return modified;
            }

        private void SetButtonPositions(bool bNextVisible)
            {
            TableLayoutPanelCellPosition pos;

            // True case: if Back is already in column 0, nothing moves. Otherwise, for example
            // from the designer layout Back 1, Next 2, Cancel 3, it becomes Back 0, Next 1, Cancel
            // 3.
            if (bNextVisible)
                {
                pos = m_tlpButtons.GetCellPosition(m_btnBack);
                if (0 == pos.Column)
                    return;

                // put back button before next button
                pos.Column = 0;
                m_tlpButtons.SetCellPosition(m_btnBack, pos);

                pos.Column = 1;
                m_tlpButtons.SetCellPosition(m_btnNext, pos);
                }
            else
                {
                // False case: Next, which is hidden here, is placed in column 0 and Back in column
                // 1, whatever their columns were before.
                pos = new TableLayoutPanelCellPosition(0, 0);

                // swap back button with next button
                m_tlpButtons.SetCellPosition(m_btnNext, pos);

                ++pos.Column;
                m_tlpButtons.SetCellPosition(m_btnBack, pos);
                }
            }

        #endregion

        #region properties

        /// <see cref="IWizardController.ClientRectangle"/>
        System.Drawing.Rectangle IWizardController.ClientRectangle
            {
            // Explicit interface implementation exposing the form's client area to the
            // controller's users.
            get { return ClientRectangle; }
            }

        /// <summary>
        /// page currently displayed by the wizard
        /// </summary>
        protected IWizardPage CurrentPage
            {
            get
                {
                // Null before Shown creates the paginator or while no step is current.
                if (null == m_paginator || null == m_paginator.Current)
                    return null;

                return m_paginator.Current.Page;
                }
            }

        #endregion
        }
    }
