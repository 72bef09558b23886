/*
 * Wizard page where the user picks the SQL Server for the log database and how to authenticate to
 * it. Activate copies the server name, user, password and authentication mode from the shared
 * WizardConfiguration into _pageServerInfo, fills the server combo box and pushes that info into
 * the controls. Deactivate reads the controls back, writes them to the configuration and asks the
 * engine to enumerate databases when the connection string changed or on the first forward leave.
 * Edits are cached per server in _serverInfo, so switching servers in the combo keeps each
 * server's credentials. The _isActivated and _isLoadingServers flags keep selection-change
 * handlers from overwriting state during setup and list reloads.
 */
namespace Seagull.BtSystem.Wizard.LogDb
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Seagull.BtSystem.Client;
    using Seagull.BtSystem.UI;
    using Seagull.BtSystem.Support;
    using Seagull.Framework.Utility;
    using SeagullResources = Seagull.BtSystem.BtStringResources.BtStrings;

    /// <summary>
    /// SQLSelectServerPage is the wizard page for selecting an SQL Server to install the Log database to.
    /// It allows users to select an existing SQL Server from a dropdown list, or browse to find other servers.
    /// </summary>
    public class SQLSelectServerPage : BaseActionPage
    {
        /// <summary>
        /// Minimum milliseconds between timed list reloads in UpdateButtons. For example, calls at
        /// 400 ms and 900 ms skip the reload, while a call at 1000 ms or later reloads and restarts
        /// the stopwatch.
        /// </summary>
        private const int cnUpdateTimeout = 1000;
        
        private IContainer components;
        private System.Windows.Forms.Button m_btnBrowse;
        private System.Windows.Forms.Label lblLogin;
        private System.Windows.Forms.Button m_btnTestConnection;
        private System.Windows.Forms.ComboBox m_cbxAuth;
        private System.Windows.Forms.ComboBox m_cbxServer;
        private System.Windows.Forms.TextBox m_txtPwd;
        private System.Windows.Forms.TextBox m_txtLoginName;
        private System.Windows.Forms.Label lblPasswd;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblAuth;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.Label lblConnInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Restarted in Activate and after each timed reload in UpdateButtons.
        /// </summary>
        private Stopwatch m_updateTimeout = new Stopwatch();

        /// <summary>
        /// Working copy of the selection shown in the controls. It is swapped with _serverInfo
        /// entries when the server selection changes and is written to m_config in Deactivate.
        /// </summary>
        private ServerSelectionInfo _pageServerInfo = new ServerSelectionInfo();
        /// <summary>
        /// Per-server cache searched case-insensitively by FindServerInfo, which appends a new
        /// entry for any name it has not seen.
        /// </summary>
        private List<ServerSelectionInfo> _serverInfo = new List<ServerSelectionInfo>();
        private BrowseServersForm _browseForm = null;
        /// <summary>
        /// Seeded once by LoadServers with the configured name plus the names in
        /// m_config.SQLServerMRUList, and extended when Browse picks an unlisted server.
        /// </summary>
        private List<string> _MRUservers = new List<string>();
        /// <summary>
        /// Discovered servers that are not in the MRU list, split with MsSqlSearcher.IsLocalServer.
        /// Each name is added once and the lists are sorted on every load; the shown code never
        /// clears them.
        /// </summary>
        private List<string> _localServers = new List<string>();
        private List<string> _remoteServers = new List<string>();
        /// <summary>
        /// Rebuilt on each LoadServers call in this order: the configured name if it is not in any
        /// group, then the MRU, local and remote servers.
        /// </summary>
        private List<string> _servers = new List<string>();
        /// <summary>
        /// Created lazily on first use and reused for later Browse clicks.
        /// </summary>
        private BrowseServersForm BrowseForm
        {
            get
            {
                if (_browseForm != null) return _browseForm;
                BssNetwork network = new BssNetwork();
                DatasourceExtractor extractor = new DatasourceExtractor(network);
                _browseForm = new BrowseServersForm(WizardEngine.Instance.SQLsearcher, extractor, new List<string>(), false);
                return _browseForm;
            }
        }

        /// <summary>
        /// Set at the end of Activate. Until then, server selection changes are ignored and
        /// switching to Windows authentication does not save the typed credentials.
        /// </summary>
        private bool _isActivated = false;
        /// <summary>
        /// True from Deactivate until the next Activate; while set, UpdateButtons disables both
        /// Back and Next.
        /// </summary>
        private bool _isLeaving = false;
        /// <summary>
        /// True while LoadServers rewrites the combo items, so the selection handler ignores the
        /// index changes that causes.
        /// </summary>
        private bool _isLoadingServers = false;
        /// <summary>
        /// Set on the first forward Deactivate, so that first forward leave always requests
        /// enumeration.
        /// </summary>
        private bool _wasVisited = false;

        /// <summary>
        /// Basic constructor
        /// </summary>
        public SQLSelectServerPage()
            : base()
        {
            // BasicInitialize builds the controls and then hides the test-connection button.
            BasicInitialize();

            // Initialize page title
            Title = SeagullResources.IDS_WIZARD_DB_INFORMATION;
        }

        /// <summary>
        /// Creates a wizard page
        /// </summary>
        /// <param name="sTitle">page title</param>
        /// <param name="parent">wizard controller</param>
        /// <param name="config">configuration information</param>
        internal SQLSelectServerPage(string sTitle, IWizardController parent, WizardConfiguration config)
            : base(sTitle, parent, config)
        {
            BasicInitialize();
        }

        /// <summary>
        /// Dispose override to clean up resources.
        /// </summary>
        /// <param name="disposing">Specifies whether managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the authentication combo items matters. Their index is cast straight to
        /// ESqlAuthenticationType in several methods, so item i must match enum value i.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SQLSelectServerPage));
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.lblLogin = new System.Windows.Forms.Label();
            this.m_btnTestConnection = new System.Windows.Forms.Button();
            this.m_cbxAuth = new System.Windows.Forms.ComboBox();
            this.m_cbxServer = new System.Windows.Forms.ComboBox();
            this.m_txtPwd = new System.Windows.Forms.TextBox();
            this.m_txtLoginName = new System.Windows.Forms.TextBox();
            this.lblPasswd = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblAuth = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.lblConnInfo = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.m_panelContent.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelContent
            // 
            this.m_panelContent.Controls.Add(this.tableLayoutPanel1);
            this.m_panelContent.Controls.Add(this.lblConnInfo);
            // 
            // m_btnBrowse
            // 
            resources.ApplyResources(this.m_btnBrowse, "m_btnBrowse");
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.UseVisualStyleBackColor = true;
            this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
            // 
            // lblLogin
            // 
            resources.ApplyResources(this.lblLogin, "lblLogin");
            this.lblLogin.Name = "lblLogin";
            // 
            // m_btnTestConnection
            // 
            resources.ApplyResources(this.m_btnTestConnection, "m_btnTestConnection");
            this.m_btnTestConnection.Name = "m_btnTestConnection";
            this.m_btnTestConnection.UseVisualStyleBackColor = true;
            // 
            // m_cbxAuth
            // 
            resources.ApplyResources(this.m_cbxAuth, "m_cbxAuth");
            this.m_cbxAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbxAuth.FormattingEnabled = true;
            this.m_cbxAuth.Items.AddRange(new object[] {
                resources.GetString("m_cbxAuth.Items"),
                resources.GetString("m_cbxAuth.Items1")});
            this.m_cbxAuth.Name = "m_cbxAuth";
            this.m_cbxAuth.SelectedIndexChanged += new System.EventHandler(this.m_cbxAuth_SelectedIndexChanged);
            // 
            // m_cbxServer
            // 
            resources.ApplyResources(this.m_cbxServer, "m_cbxServer");
            this.m_cbxServer.FormattingEnabled = true;
            this.m_cbxServer.Name = "m_cbxServer";
            this.m_cbxServer.SelectedIndexChanged += new System.EventHandler(this.m_cbxServer_SelectedIndexChanged);
            // 
            // m_txtPwd
            // 
            resources.ApplyResources(this.m_txtPwd, "m_txtPwd");
            this.m_txtPwd.Name = "m_txtPwd";
            // 
            // m_txtLoginName
            // 
            resources.ApplyResources(this.m_txtLoginName, "m_txtLoginName");
            this.m_txtLoginName.Name = "m_txtLoginName";
            // 
            // lblPasswd
            // 
            resources.ApplyResources(this.lblPasswd, "lblPasswd");
            this.lblPasswd.Name = "lblPasswd";
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.Name = "lblUser";
            // 
            // lblAuth
            // 
            resources.ApplyResources(this.lblAuth, "lblAuth");
            this.lblAuth.Name = "lblAuth";
            // 
            // lblServer
            // 
            resources.ApplyResources(this.lblServer, "lblServer");
            this.lblServer.Name = "lblServer";
            // 
            // lblConnInfo
            // 
            resources.ApplyResources(this.lblConnInfo, "lblConnInfo");
            this.lblConnInfo.Name = "lblConnInfo";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_btnTestConnection, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.m_btnBrowse, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblPasswd, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_txtPwd, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_cbxAuth, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_txtLoginName, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblServer, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_cbxServer, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblAuth, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.lblLogin);
            this.flowLayoutPanel1.Controls.Add(this.lblUser);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // SQLSelectServerPage
            // 
            this.Name = "SQLSelectServerPage";
            this.m_panelContent.ResumeLayout(false);
            this.m_panelContent.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Initializes the wizard page.
        /// </summary>
        /// <param name="direction">navigation direction</param>
        /// <param name="bRefresh">whether to refresh</param>
        /// <returns>true if successful</returns>
        public override bool Activate(ENavigation direction, bool bRefresh)
        {
            // If the base check fails, nothing on the page is changed.
            if (!base.Activate(direction, bRefresh))
            {
                return false;
            }

            // The Windows user comes from the static WizardConfiguration.WindowsUser rather than
            // the instance configuration.
            _pageServerInfo.Name = m_config.ExistingDataSourceName;
            _pageServerInfo.User = m_config.UserName;
            _pageServerInfo.WindowsUser = WizardConfiguration.WindowsUser;
            _pageServerInfo.Password = m_config.Password;
            _pageServerInfo.Authentication = m_config.SqlAuthenticationType;
            
            // LoadServers must fill the items before SelectConfiguredServer searches them. On the
            // first activation _isActivated is still false, so that selection does not run the
            // combo handler's swap logic.
            LoadServers();
            SelectConfiguredServer();

            // Restarting the stopwatch delays the next timed reload by at least cnUpdateTimeout.
            m_updateTimeout.Reset();
            m_updateTimeout.Start();

            // Setting the authentication index here can fire m_cbxAuth_SelectedIndexChanged, which
            // reconfigures the credential controls.
            ServerInfoToControls(_pageServerInfo, true);

            m_cbxServer.Focus();
            _isLeaving = false;
            UpdateButtons();
            // Set last, so the handlers fired during the first setup above return early or skip
            // saving credentials.
            _isActivated = true;

            return true;
        }

        /// <summary>
        /// Handle when the page is deactivated. 
        /// Performs validation on the data, before accepting it.
        /// </summary>
        /// <param name="direction">navigation direction</param>
        /// <returns>true if validation is successful</returns>
        public override bool Deactivate(ENavigation direction)
        {
            if (!base.Deactivate(direction))
            {
                return false;
            }

            // getName is true, so the name is taken from the selected item or, when nothing is
            // selected, from the typed text.
            ControlsToServerInfo(_pageServerInfo, true);

            WizardConfiguration config = m_config;
            // The connection string is captured before the new values are written, so it can be
            // compared with the one built afterwards.
            string serverConn = config.GetConnectionString(false);
            config.ExistingDataSourceName = _pageServerInfo.Name;
            config.SqlAuthenticationType = _pageServerInfo.Authentication;
            // The user and password are written only for SQL Server authentication. In Windows
            // mode the configuration keeps its earlier SQL credentials.
            if (config.SqlAuthenticationType == ESqlAuthenticationType.SqlServer)
            {
                config.UserName = _pageServerInfo.User;
                config.Password = _pageServerInfo.Password;
            }

            // Enable the finish button when you go forward
            if (direction == ENavigation.Forward)
            {
                string serverConnAfter = config.GetConnectionString(false);
                WizardEngine engine = WizardEngine.Instance;
                // For example, the first forward leave is always true; a later one is true only if
                // the server or credentials changed the connection string.
                engine.EnumerationNeeded = (serverConn != serverConnAfter || !_wasVisited);
                if (engine.EnumerationNeeded == true && m_parent != null)
                {
                    // The parent is put into wait mode only when enumeration has been requested.
                    m_parent.ShowWaitMode(true);
                }
                _wasVisited = true;
            }

            // After a successful leave, both navigation buttons stay disabled until the next
            // Activate clears _isLeaving.
            _isLeaving = true;
            UpdateButtons();
            return true;
        }

        /// <summary>
        /// Sets up the navigation buttons visible on the parent form.
        /// That is, the back and next buttons.
        /// </summary>
        protected override void UpdateButtons()
        {
            // Without a parent controller there are no buttons to update.
            if (m_parent == null)
            {
                return;
            }

            NavigationButtonMessage backButtonMsg = BackButtonMessage;
            NavigationButtonMessage nextButtonMsg = NextButtonMessage;

            // The shared args object is cleared on each call, so messages do not pile up across
            // updates.
            NavigationButtonEventArgs args = NavigationEventArgs;
            args.Clear();

            bool enableNextButton = true;
            if (_isLeaving == true)
            {
                backButtonMsg.Enabled = false;
                nextButtonMsg.Enabled = false;
            }
            else
            {
                // The timed reload of the server list happens as part of button updates, not on
                // its own timer.
                if (m_updateTimeout.ElapsedMilliseconds >= cnUpdateTimeout)
                {
                    LoadServers();
                    m_updateTimeout.Reset();
                    m_updateTimeout.Start();
                }

                // Next needs some server text, whether selected from the list or typed.
                if (string.IsNullOrEmpty(m_cbxServer.Text))
                {
                    enableNextButton = false;
                }

                nextButtonMsg.Enabled = enableNextButton;
                backButtonMsg.Enabled = true;
            }

            args.Messages.Add(backButtonMsg);
            args.Messages.Add(nextButtonMsg);
            m_parent.UpdateNavigationButtons(args);
        }

        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            BrowseServersForm browseForm = BrowseForm;
            try
            {
                // The browse dialog is reloaded from the engine's current instance list each time
                // it opens.
                browseForm.IntializeFromList(WizardEngine.Instance.SqlInstances);
                if (browseForm.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(browseForm.SelectedServerName) == true)
                {
                    string serverName = browseForm.SelectedServerName;

                    // The lock only serializes with other code that locks this same combo object.
                    lock (m_cbxServer)
                    {
                        m_cbxServer.SuspendLayout();
                        // Items.IndexOf does an exact match. When the name is already listed, it
                        // is simply selected, which fires the selection handler that swaps in
                        // cached credentials.
                        int index = m_cbxServer.Items.IndexOf(serverName);
                        if (index != -1)
                        {
                            m_cbxServer.SelectedIndex = index;
                        }
                        else
                        {
                            // For an unlisted server, the page info is cleared so no credentials
                            // carry over. The name is then added to the MRU list so LoadServers
                            // includes it, and finally it is selected.
                            _pageServerInfo.Clear();
                            _pageServerInfo.Name = serverName;

                            _MRUservers.Add(serverName);
                            LoadServers();                            
                            ServerInfoToControls(_pageServerInfo, true);
                            m_cbxServer.SelectedIndex = m_cbxServer.Items.IndexOf(serverName);
                        }

                        m_cbxServer.ResumeLayout(false);
                    }
                }
            }
            catch (Exception)
            {
                // Do nothing for now
            }
        }

        private void m_cbxAuth_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigControlsForAuthenticationMode();
        }

        private void m_cbxServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index changes made while LoadServers rebuilds the list, or before the first
            // activation, are ignored.
            if (_isLoadingServers == true || _isActivated == false)
            {
                return;
            }

            // The user changed the server name: Copy the changes and do more...
            ControlsToServerInfo(_pageServerInfo, false);

            // If the name has changed then store the edits
            ServerSelectionInfo serverInfo = FindServerInfo(_pageServerInfo.Name);
            // getName was false, so _pageServerInfo.Name is still the outgoing server.
            // FindServerInfo creates an entry for an unseen name, so the outgoing server's edits
            // are always stored.
            if (serverInfo != null)
            {
                serverInfo.CopyFrom(_pageServerInfo);
            }

            // Update the screen with data based on the newly selected server
            serverInfo = FindServerInfo(m_cbxServer.SelectedItem.ToString());
            // The incoming server's cached entry, or a fresh one holding only its name and Windows
            // user, replaces the page info and is shown.
            if (serverInfo != null)
            {
                _pageServerInfo.CopyFrom(serverInfo);
                ServerInfoToControls(_pageServerInfo, true);
            }
        }

        #region Private Methods

        private void BasicInitialize()
        {
            InitializeComponent();
            m_btnTestConnection.Visible = false;
        }

        private void ConfigControlsForAuthenticationMode()
        {
            // The combo index is cast directly to the authentication enum.
            ESqlAuthenticationType authType = (ESqlAuthenticationType)m_cbxAuth.SelectedIndex;
            if (authType == ESqlAuthenticationType.Windows)
            {
                // Before the boxes switch to the Windows display, the typed SQL credentials are
                // saved so switching back can restore them. This is skipped before activation,
                // when the controls may still be unset.
                if (_isActivated == true)
                {
                    _pageServerInfo.User = m_txtLoginName.Text;
                    _pageServerInfo.Password = m_txtPwd.Text;
                }

                lblUser.Visible = true;
                lblUser.Enabled = false;
                lblLogin.Visible = false;

                lblPasswd.Enabled = false;

                // Windows mode shows the current Windows user read-only and blanks the password.
                m_txtLoginName.Text = _pageServerInfo.WindowsUser;
                m_txtLoginName.Enabled = false;
                m_txtPwd.Enabled = false;
                m_txtPwd.Text = string.Empty;
            }
            else
            {
                // The mode is recorded first so that ServerInfoToControls takes its SqlServer
                // branch and restores the saved user and password. It passes false so the auth
                // combo is not set again, which would re-enter this handler.
                _pageServerInfo.Authentication = authType;

                ServerInfoToControls(_pageServerInfo, false);
                lblUser.Visible = false;
                lblLogin.Visible = true;

                lblPasswd.Enabled = true;

                m_txtLoginName.Enabled = true;
                m_txtPwd.Enabled = true;
            }
        }

        private void LoadServers()
        {
            // Nothing reloads while the list is dropped down. The caller's stopwatch still
            // restarts, so the next attempt is at least another cnUpdateTimeout later.
            if (m_cbxServer.DroppedDown == true)
            {
                return;
            }

            _isLoadingServers = true;

            // The MRU list is seeded only once, with the page's current name placed first.
            if (_MRUservers.Count == 0)
            {
                _MRUservers.Add(_pageServerInfo.Name);

                if (m_config.SQLServerMRUList != null)
                {
                    foreach (ServerSelectionInfo mru in m_config.SQLServerMRUList)
                    {
                        _MRUservers.Add(mru.Name);
                    }
                }
            }

            // Toss SQL servers into the combobox
            WizardEngine engine = WizardEngine.Instance;

            // Instances already in the MRU list are skipped, so each discovered name lands in only
            // one of the three groups.
            foreach (string sqlServer in engine.SqlInstances)
            {
                if (_MRUservers.Contains(sqlServer) == false)
                {
                    if (MsSqlSearcher.IsLocalServer(sqlServer) == true)
                    {
                        if (_localServers.Contains(sqlServer) == false)
                        {
                            _localServers.Add(sqlServer);
                        }
                    }
                    else
                    {
                        if (_remoteServers.Contains(sqlServer) == false)
                        {
                            _remoteServers.Add(sqlServer);
                        }
                    }
                }
            }

            _localServers.Sort();
            _remoteServers.Sort();

            _servers.Clear();

            // A configured name found in no group, such as a typed server that was not discovered,
            // is put at the top.
            string name = m_config.ExistingDataSourceName;
            if (_MRUservers.Contains(name) == false
                && _localServers.Contains(name) == false
                && _remoteServers.Contains(name) == false)
            {
                _servers.Add(name);
            }

            _servers.AddRange(_MRUservers);
            _servers.AddRange(_localServers);
            _servers.AddRange(_remoteServers);

            string currentName = m_cbxServer.Text;

            // Items are overwritten in place and then appended or trimmed. For example, with 3
            // existing items and 5 servers, indices 0–2 are overwritten and two are added; with 5
            // items and 3 servers, 0–2 are overwritten and indices 4 then 3 are removed.
            int existingCount = m_cbxServer.Items.Count;
            for (int i = 0; i < _servers.Count; i++)
            {
                if (i < existingCount)
                {
                    m_cbxServer.Items[i] = _servers[i];
                }
                else
                {
                    m_cbxServer.Items.Add(_servers[i]);
                }
            }

            while (existingCount > _servers.Count)
            {
                m_cbxServer.Items.RemoveAt(--existingCount);
            }

            // This restores the user's typed text. If nothing is selected and the text changed, it
            // is put back; if the selection now holds a different name, the selection is cleared
            // and the typed text is reinserted.
            string prevName = m_cbxServer.SelectedItem as string;
            if (string.IsNullOrEmpty(currentName) == false)
            {
                if (string.IsNullOrEmpty(prevName) == true)
                {
                    if (m_cbxServer.Text != currentName)
                    {
                        m_cbxServer.SelectedText = currentName;
                    }
                }
                else if (prevName != currentName)
                {
                    m_cbxServer.SelectedIndex = -1;
                    m_cbxServer.SelectedText = currentName;
                }
            }

            _isLoadingServers = false;
        }

        private void SelectConfiguredServer()
        {
            // Matching is case-insensitive with the invariant culture; if nothing matches, the
            // first item is selected.
            int index = 0;
            foreach (string server in m_cbxServer.Items)
            {
                if (StringUtility.EqualInvariantCultureIgnoreCase(server, _pageServerInfo.Name))
                {
                    m_cbxServer.SelectedIndex = index;
                    return;
                }
                index++;
            }

            m_cbxServer.SelectedIndex = 0;
        }

        private ServerSelectionInfo FindServerInfo(string serverName)
        {
            // string.Compare with ignoreCase true compares in the current culture.
            ServerSelectionInfo info = _serverInfo.Find(
                delegate(ServerSelectionInfo candidate)
                {
                    return (string.Compare(serverName, candidate.Name, true) == 0);
                });

            // A name not yet cached gets a fresh entry that is stored, so this method never
            // returns null.
            if (info == null)
            {
                info = PrepareNewSelection(serverName);
                _serverInfo.Add(info);
            }

            return info;
        }

        private void ServerInfoToControls(ServerSelectionInfo info, bool setAuthentication)
        {
            // SQL Server mode shows the stored login and password; any other mode shows the
            // Windows user and an empty password.
            if (info.Authentication == ESqlAuthenticationType.SqlServer)
            {
                m_txtLoginName.Text = info.User;
                m_txtPwd.Text = info.Password;
            }
            else
            {
                m_txtLoginName.Text = info.WindowsUser;
                m_txtPwd.Text = string.Empty;
            }

            // Setting the auth combo fires its handler, which can call back into this method, so
            // callers can skip that step.
            if (setAuthentication)
            {
                m_cbxAuth.SelectedIndex = (int)info.Authentication;
            }
        }

        private void ControlsToServerInfo(ServerSelectionInfo info, bool getName)
        {
            if (getName)
            {
                // A selected item takes priority over free text typed into the combo.
                if (m_cbxServer.SelectedIndex > -1)
                {
                    info.Name = m_cbxServer.SelectedItem as string;
                }
                else
                {
                    info.Name = m_cbxServer.Text;
                }
            }

            // The password is copied in every mode, so in Windows mode the blank box stores an
            // empty password. The user is copied only in SQL Server mode, so the displayed Windows
            // user never overwrites the stored SQL login.
            info.Password = m_txtPwd.Text;
            info.Authentication = (ESqlAuthenticationType)m_cbxAuth.SelectedIndex;
            if (info.Authentication == ESqlAuthenticationType.SqlServer)
            {
                info.User = m_txtLoginName.Text;
            }
        }

        private ServerSelectionInfo PrepareNewSelection(string serverName)
        {
            // A fresh entry holds only the name and the Windows user; every other field keeps its
            // default.
            return new ServerSelectionInfo
            {
                Name = serverName,
                WindowsUser = WizardConfiguration.WindowsUser,
            };
        }
        #endregion
    }
}
