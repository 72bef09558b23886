/*
 * Runs a wizard that builds one ScaleDefinition for a new scale and, on finish, adds it to the
 * scales depot. The scale is based either on an existing model from the models depot or on a new
 * model the user describes. Each page's PageCommit handler fills part of the shared
 * _scaleDefinition, and SelectedPageChanging reroutes the page order so each path visits only its
 * own pages. Next and Back clicks set _nextButtonClicked, which the validating handlers check so
 * that going back is never blocked. The completion page commits the new model, if one was built,
 * and then the scale definition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Seagull.Scales.Configuration.Properties;
using Seagull.Scales.IO;
using Seagull.Scales.Protocol;
using Seagull.Framework.Controls;
using Seagull.Framework.Utility;
using DevExpress.XtraWizard;
using System.Net;
using System.ComponentModel;

namespace Seagull.Scales.Configuration
{
	/// <summary>
	/// Create and configure an new scale.
	/// </summary>
	public class AddScaleWizardForm : FrameworkForm
	{
		/// <summary>
		/// Never null after the constructor, because a null argument is replaced with a new depot.
		/// </summary>
		private ScalesDepot _scalesDepot;
		private ScaleModelsDepot _scaleModelsDepot;
		/// <summary>
		/// Model built on the create-model page. It is cleared whenever that page lays out, and the
		/// completion page adds it to the models map only when it is non-null.
		/// </summary>
		private ScaleModel _scaleModel;
		/// <summary>
		/// Default protocol picked on the create-model page. It is kept here so the
		/// default-connection commit can validate protocol settings against it.
		/// </summary>
		private IScale _selectedProtocol;
		/// <summary>
		/// The result exposed through AddedScale, filled in step by step by the page commits.
		/// </summary>
		private ScaleDefinition _scaleDefinition = new ScaleDefinition();
		/// <summary>
		/// Next and Back set this flag, so validation runs only on forward moves; it starts true.
		/// The second flag makes the model-selection Layout handler initialize only once.
		/// </summary>
		private bool _nextButtonClicked = true, _selectScaleModelPageInitialized;
		private bool _createScaleModelWizadPageInitialized;
		/// <summary>
		/// Mirrors the new-model radio button; it decides the page routing in SelectedPageChanging.
		/// </summary>
		private bool _creatingNewModel;
        private string _titleOfPage = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddScaleWizardForm"/> class.
		/// </summary>
        /// <param name="scalesDepot">Scales depot.</param>
		/// <param name="scaleModelsDepot">Scale models depot.</param>
		public AddScaleWizardForm(ScalesDepot scalesDepot, ScaleModelsDepot scaleModelsDepot)
		{
            InitializeComponent();

            // A null argument is replaced with a fresh depot, so the handlers can use _scalesDepot
            // without null checks.
            _scalesDepot = (scalesDepot == null) ? new ScalesDepot() : scalesDepot;

            _scaleModelsDepot = scaleModelsDepot;

            // Null means no connection has been chosen yet; SetPortSettings fills it only while it
            // is still null.
            _scaleDefinition.PortSettings = null;

            // Hides the title-bar buttons, so the form is closed through the wizard's own buttons.
            ControlBox = false;

            wizardControl.NextText = Resources.IdsNextText;

            wizardControl.PreviousText = Resources.IdsBackText;

            wizardControl.CancelText = Resources.IdsCancelText;

            wizardControl.FinishText = Resources.IdsFinishText;

            completionWizardPage.ProceedText = Resources.IdsProceedText;
		}

		/// <summary>
		/// Gets the added scale object.
		/// </summary>
		/// <value>The added scale object.</value>
		public ScaleDefinition AddedScale { get { return _scaleDefinition; } }

		/// <summary>
		/// Gets the Scales depot.
		/// </summary>
		/// <value>Scales depot.</value>
		public ScalesDepot ScalesDepot { get { return _scalesDepot; } }

		/// <summary>
		/// Gets the Scale models depot.
		/// </summary>
		/// <value>Scale models depot.</value>
		public ScaleModelsDepot ScaleModelsDepot { get { return _scaleModelsDepot; } }

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> release unmanaged resources.</param>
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

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.HelpButtonClicked" /> event.
        /// </summary>
        /// <param name="hevent">An <see cref="T:System.Windows.Forms.HelpEventArgs" />
        /// that contains the event data.</param>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);

            // Handled is set after showing the topic, so the help request is not processed
            // further.
            HelpUtility.ShowTopic(this, "Scales_Install_LP.htm");

            hevent.Handled = true;
        }

		/// <summary>
		/// Returns the protocol registered under the name, or null when the name is null or is not
		/// in ScaleProtocolsMap.
		/// </summary>
		private IScale FindScaleProtocol(string protocolName)
		{
			ProtocolBase scaleProtocol;
			
			if (protocolName != null && _scaleModelsDepot.ScaleProtocolsMap.TryGetValue(protocolName, out scaleProtocol))
				return scaleProtocol;

			return null;
		}

		/// <summary>
		/// Proposes a scale name that no existing scale uses, compared case-insensitively. If the
		/// model name is taken, it builds candidates from the DefaultScaleDuplicateName format with
		/// 1, 2, … and rescans the whole list after each change. For example, if the plain name and
		/// the candidate with 1 are both used, it returns the candidate with 2.
		/// </summary>
		private string ValidateDefaultScaleName(string modelName)
		{
			int digit = 0;
			string validatedModelName = modelName;
			bool duplicated;

			do
			{
				duplicated = false;

				foreach (ScaleDefinition scale in _scalesDepot.Scales)
				{
					if ((string.Compare(scale.ScaleName, validatedModelName, true) == 0))
					{
						duplicated = true;

						// The counter is incremented before formatting, so the first candidate
						// uses 1. Each candidate is built from the plain model name, not from the
						// previous candidate.
						validatedModelName = string.Format(Resources.DefaultScaleDuplicateName, modelName, ++digit);
						break;
					}
				}

			} while (duplicated);

			return validatedModelName;
		}

		/// <summary>
		/// Sets default port settings from the model only when none are set yet. Serial defaults
		/// are used when the model's default type is Serial and they exist. Otherwise the TCP
		/// defaults are used, with the host set to this machine's upper-cased name. If neither
		/// applies, PortSettings stays null.
		/// </summary>
		private void SetPortSettings(ScaleModel scaleModel)
		{
			if (_scaleDefinition.PortSettings == null)
			{
				if (scaleModel.DefaultConnectionType == ScaleDefinition.ConnectionType.Serial && scaleModel.DefaultSerialPortSettings != null)
				{
					// Cloned so that later edits to the scale do not change the model's defaults.
					_scaleDefinition.PortSettings = scaleModel.DefaultSerialPortSettings.Clone() as PortSettings;
				}
				else if (scaleModel.DefaultTcpIpPortSettings != null)
				{
					TcpPortSettings tcpPortSettings = scaleModel.DefaultTcpIpPortSettings.Clone() as TcpPortSettings;

					tcpPortSettings.HostNameOrIpAddress = Dns.GetHostName().ToUpperInvariant();

					_scaleDefinition.PortSettings = tcpPortSettings;
				}
			}
		}

		private void wizardControl_CustomizeCommandButtons(object sender, CustomizeCommandButtonsEventArgs e)
		{
			// Puts keyboard focus on Next on the welcome page.
			if (e.Page == welcomeWizardPage)
			{
				e.NextButton.Button.Focus();
			}
		}

		private void wizardControl_PrevClick(object sender, WizardCommandButtonClickEventArgs e)
		{
			_nextButtonClicked = false;
		}

		private void wizardControl_NextClick(object sender, WizardCommandButtonClickEventArgs e)
		{
			_nextButtonClicked = true;
		}

		private void wizardControl_CancelClick(object sender, CancelEventArgs e)
		{
			DialogResult dr = MessageBox.Show(Resources.ConfirmCancelAddScaleMessage, Resources.ConfirmCancelAddScaleCaption,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			// Only a Yes answer lets the cancel proceed.
			e.Cancel = !(dr == DialogResult.Yes);
			if (e.Cancel)
			{
				// Resetting DialogResult to None keeps the form open after the user declines to
				// cancel.
				this.DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Page order in the control is: welcome, select model, create model, default connection,
		/// choose name, select connection, completion. This handler skips parts of that order and
		/// prepares the connection page.
		/// </summary>
		private void wizardControl_SelectedPageChanging(object sender, WizardPageChangingEventArgs e)
		{
			if (e.Direction == Direction.Forward)
			{
				if (e.PrevPage.Equals(selectScaleModelWizardPage))
				{
					// The existing-model path jumps straight to the name page, skipping create
					// model and default connection. The new-model path goes on to create model.
					e.Page = _creatingNewModel ? createScaleModelWizardPage : chooseNameWizardPage;
				}
				else if (e.PrevPage.Equals(chooseNameWizardPage))
				{
					SerialPortSettings spSettings = null;
					TcpPortSettings tcpSettings = null;
					// A new model is in _scaleModel; otherwise the model is looked up by the name
					// stored on the definition. If neither yields a model, the connection control
					// gets null defaults.
					ScaleModel scaleModel = _scaleModel;
					if (scaleModel == null)
						_scaleModelsDepot.ModelsMap.TryGetValue(_scaleDefinition.ScaleModel, out scaleModel);
					if (scaleModel != null)
					{
						spSettings = scaleModel.DefaultSerialPortSettings;
						if (scaleModel.DefaultTcpIpPortSettings != null)
						{
							// The TCP defaults are cloned before the host is set, so the model's
							// stored defaults stay unchanged. The serial defaults are passed
							// without copying.
							tcpSettings = scaleModel.DefaultTcpIpPortSettings.Clone() as TcpPortSettings;
							tcpSettings.HostNameOrIpAddress = Dns.GetHostName().ToUpperInvariant();
						}
					}

					// The scale's current PortSettings is passed together with the defaults. After
					// a Back, this carries the user's earlier choice from the rollback handler.
					selectConnectionControl.Initialize(_scaleDefinition.PortSettings, spSettings, tcpSettings);
				}
			}
			else if (e.PrevPage.Equals(chooseNameWizardPage))
			{
				// Going back from the name page returns to whichever page led to it on that path.
				e.Page = _creatingNewModel ? defaultConnectionWizardPage : selectScaleModelWizardPage;
			}
		}

		private void newModelRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			_creatingNewModel = newModelRadioButton.Checked;
			// Disables the existing-model list while the user is creating a new model.
			selectScaleModelControl.Enabled = !_creatingNewModel;
		}

		private void selectScaleModelWizardPage_Layout(object sender, LayoutEventArgs e)
		{
			// Layout can fire many times; the guard defaults the page to the existing-model option
			// and loads the model list only once.
			if (!_selectScaleModelPageInitialized)
			{
				_selectScaleModelPageInitialized = true;

				_creatingNewModel = false;

				selectExistingModelRadioButton.Checked = true;

				selectScaleModelControl.Initialize(_scaleModelsDepot);
			}
		}

		private void selectScaleModelWizardPage_PageCommit(object sender, EventArgs e)
		{
			// Only the existing-model path sets values here; the new-model path sets them in the
			// create and default-connection commits.
			if (!_creatingNewModel)
			{
				string selectedModelName = selectScaleModelControl.SelectedScaleModelName;

				if (!String.IsNullOrEmpty(selectedModelName))
				{
					_scaleDefinition.ScaleModel = selectedModelName;

					ScaleModel scaleModel = null;

					if (_scaleModelsDepot.ModelsMap.TryGetValue(selectedModelName, out scaleModel))
					{
						// The protocol is the model's default, else its first supported protocol.
						// If it has neither, ProtocolName keeps its previous value.
						if (!string.IsNullOrEmpty(scaleModel.DefaultProtocol))
						{
							_scaleDefinition.ProtocolName = scaleModel.DefaultProtocol;
						}
						else	// Use the first supported protocol (if any)
						if (scaleModel.SupportedProtocols.Count > 0)
						{
							_scaleDefinition.ProtocolName = scaleModel.SupportedProtocols[0];
						}

						_scaleDefinition.ScaleModel = scaleModel.Name;

						SetPortSettings(scaleModel);

						// Protocol settings are cloned from the model's defaults, so edits to the
						// scale do not change the model.
						_scaleDefinition.ProtocolSettings = scaleModel.DefaultProtocolSettings.Clone() as ProtocolSettings;
					}
				}

				// When no model was selected or it was not found, protocol settings may still be
				// null, so an empty set is created.
				if (_scaleDefinition.ProtocolSettings == null)
				{
					_scaleDefinition.ProtocolSettings = new ProtocolSettings();
				}
				
				IScale scaleProtocol = FindScaleProtocol(_scaleDefinition.ProtocolName);
				if (scaleProtocol != null)
				{
					// Checks the settings against the protocol and guesses weight units. This is
					// skipped when the protocol name is unknown.
					_scaleDefinition.ProtocolSettings.Validate(scaleProtocol);
					_scaleDefinition.GuessWeightUnits(scaleProtocol);
				}

				this.InitializeDefaultScaleName(_scaleDefinition.ScaleModel);
			}
		}

		private void createScaleModelWizardPage_Layout(object sender, LayoutEventArgs e)
		{
			// The model is cleared on every layout, but the properties control is initialized only
			// the first time.
			_scaleModel = null;
			
			if (!_createScaleModelWizadPageInitialized)
			{
				scaleModelPropertiesControl.Initialize(_scalesDepot, _scaleModelsDepot, _scaleModel);

				_createScaleModelWizadPageInitialized = true;
			}
		}

		private void createScaleModelWizardPage_PageValidating(object sender, WizardPageValidatingEventArgs e)
		{
			if (_nextButtonClicked)
			{
				// Runs only on Next, so Back leaves the page even with invalid input.
				e.Valid = scaleModelPropertiesControl.ValidateControl(false);
			}
		}

		private void createScaleModelWizardPage_PageCommit(object sender, EventArgs e)
		{
			// Builds the new model from the control's values. Its default connection starts as
			// Serial with fresh serial and TCP settings, and those values are then loaded into the
			// default-connection page.
			_scaleModel = new ScaleModel();
			_scaleModel.Name = scaleModelPropertiesControl.ModelName;
			_scaleModel.ManufacturerName = scaleModelPropertiesControl.ManufacturerName;
			_scaleModel.SupportedProtocols = scaleModelPropertiesControl.GetSupportedProtocols();

			_scaleDefinition.ScaleModel = _scaleModel.Name;

			_selectedProtocol = scaleModelPropertiesControl.DefaultProtocol;
			_scaleDefinition.ProtocolName = (_selectedProtocol == null) ? null : _selectedProtocol.Name;

			if (_scaleDefinition.ProtocolName != null)
			{
				IScale scale = FindScaleProtocol(_scaleDefinition.ProtocolName);
				if (scale != null)
					_scaleDefinition.GuessWeightUnits(scale);
			}

			_scaleModel.DefaultConnectionType = ScaleDefinition.ConnectionType.Serial;
			_scaleModel.DefaultProtocol = (scaleModelPropertiesControl.DefaultProtocol == null)
				? string.Empty : scaleModelPropertiesControl.DefaultProtocol.Name;
			_scaleModel.DefaultSerialPortSettings = new SerialPortSettings();
			_scaleModel.DefaultTcpIpPortSettings = new TcpPortSettings();

			// The type was just set to Serial, so the serial item is selected; the TCP branch runs
			// only if that assignment changes.
			if (_scaleModel.DefaultConnectionType == ScaleDefinition.ConnectionType.Serial)
				defaultConnectionControl.DefaultConnectionComboBox.SelectedItem = defaultConnectionControl.SerialConnectionItem;
			else
				defaultConnectionControl.DefaultConnectionComboBox.SelectedItem = defaultConnectionControl.TcpIpConnectionItem;

			defaultConnectionControl.SerialPortControl.InitializeSerialPortSettings(_scaleModel.DefaultSerialPortSettings);
			defaultConnectionControl.PortNumberUpDown.Value = _scaleModel.DefaultTcpIpPortSettings.PortNumber;
		}

		private void defaultConnectionWizardPage_PageCommit(object sender, EventArgs e)
		{
			if (_scaleModel != null)
			{
				// Replaces the Serial default with the connection type the user chose.
				_scaleModel.DefaultConnectionType = ((ConnectionItem)defaultConnectionControl.DefaultConnectionComboBox.SelectedItem).PortType;

				int portNumber = (int)defaultConnectionControl.PortNumberUpDown.Value;
				// Only a positive port number replaces the one in the model's fresh TCP settings.
				if (portNumber > 0)
				{
					_scaleModel.DefaultTcpIpPortSettings.PortNumber = portNumber;
				}

				// Fills PortSettings from the new model only while no connection has been chosen
				// yet.
				SetPortSettings(_scaleModel);

				if (_scaleDefinition.ProtocolSettings == null)
				{
					_scaleDefinition.ProtocolSettings = new ProtocolSettings();
				}

				_scaleDefinition.ProtocolSettings.Validate(_selectedProtocol);

				this.InitializeDefaultScaleName(_scaleDefinition.ScaleModel);
			}
		}

		private void InitializeDefaultScaleName(string modelName)
		{
			// Fills the name box with a unique proposal and focuses it for editing.
			scaleNameTextBox.Text = ValidateDefaultScaleName(modelName);

			scaleNameTextBox.Focus();
		}

		private void chooseNameWizardPage_PageValidating(object sender, WizardPageValidatingEventArgs e)
		{
			if (_nextButtonClicked)
			{
				// Checks the trimmed name: first that it is not empty, then that no existing scale
				// has the same name, ignoring case. The first failure shows a message and keeps
				// the wizard on this page.
				string scaleName = scaleNameTextBox.Text.Trim();

				if (string.IsNullOrEmpty(scaleName))
				{
					MessageBox.Show(Resources.EmptyScaleNameErrorMessage, Resources.EmptyScaleNameErrorCaption,
							MessageBoxButtons.OK, MessageBoxIcon.Error);

					e.Valid = false;

					scaleNameTextBox.Focus();
				   
					return; // Return if scale name is empty, no need to perform the second validation
				}

				if ((_scalesDepot.Scales != null) && (_scalesDepot.Scales.Count > 0))
				{
					foreach (ScaleDefinition scale in _scalesDepot.Scales)
					{
						// Case insensitive compare
						if (string.Compare(scale.ScaleName, scaleName, true) == 0)
						{
							MessageBox.Show(Resources.DuplicateScaleNameErrorMessage, Resources.DuplicateScaleNameErrorCaption,
								MessageBoxButtons.OK, MessageBoxIcon.Error);

							e.Valid = false;

							scaleNameTextBox.Focus();
						   
							// Stops at the first match, so only one error message is shown.
							break;// Break if the scale name has been validated
						}
					}
				}
			}
		}

		private void chooseNameWizardPage_PageCommit(object sender, EventArgs e)
		{
			// Stored trimmed, matching the value that the validation checked.
			_scaleDefinition.ScaleName = scaleNameTextBox.Text.Trim();
			_scaleDefinition.Comment = scaleCommentTextBox.Text;
		}

		private void selectConnectionWizardPage_PageCommit(object sender, EventArgs e)
		{
			_scaleDefinition.PortSettings = selectConnectionControl.PortSettings;
			string portConnection = null;
			// Serial settings are summarized by port name. Any other settings are treated as TCP
			// and summarized by port number and host.
			if (_scaleDefinition.PortSettings is SerialPortSettings)
				portConnection = _scaleDefinition.PortSettings.PortName;
			else
			{
				var tcpPortSettings = _scaleDefinition.PortSettings as TcpPortSettings;
				portConnection = string.Format(Resources.IdsTcpConnection, tcpPortSettings.PortNumber.ToString(),
				                                tcpPortSettings.HostNameOrIpAddress);
			}
			// The summary shown on the completion page uses the scale name, model name and
			// connection text.
			completionWizardPage.FinishText = string.Format(Resources.IdsWizardSummary, _scaleDefinition.ScaleName,
			                                                 _scaleDefinition.ScaleModel, portConnection);
		}

		private void selectConnectionWizardPage_PageRollback(object sender, EventArgs e)
		{
			// Keeps the user's connection edits when going back, so the connection page is
			// reinitialized with them later.
			_scaleDefinition.PortSettings = selectConnectionControl.PortSettings;
		}

		private void selectConnectionWizardPage_PageValidating(object sender, WizardPageValidatingEventArgs e)
		{
			if (_nextButtonClicked)
			{
				e.Valid = selectConnectionControl.ValidateUserInputs();
			}
		}

		private void completionWizardPage_PageCommit(object sender, EventArgs e)
		{
			// The new model, if any, is added before the scale that refers to it.
			if (_scaleModel != null)
				_scaleModelsDepot.ModelsMap.Add(_scaleModel.Name, _scaleModel);

			_scalesDepot.Scales.Add(_scaleDefinition);
		}

		#region Windows Form Designer generated code

		private IContainer components = null;
		/// <summary>
		/// Hosts all seven pages; SelectedPageChanging decides which of them each path visits.
		/// </summary>
		private WizardControl wizardControl;
		private WelcomeWizardPage welcomeWizardPage;
		private WizardPage createScaleModelWizardPage;
		private CompletionWizardPage completionWizardPage;
		private WizardPage selectConnectionWizardPage;
		private WizardPage chooseNameWizardPage;
		private TableLayoutPanel tableLayoutPanel1;
		private Label scaleNameLabel;
		private Label commentLabel;
		private TextBox scaleNameTextBox;
		private TextBox scaleCommentTextBox;
		private WizardPage selectScaleModelWizardPage;
		private TableLayoutPanel mainTableLayoutPanel;
		private ScaleModelPropertiesControl scaleModelPropertiesControl;
		private TableLayoutPanel installScaleProtocolTableLayoutPanel;
		private RadioButton selectExistingModelRadioButton;
		private RadioButton newModelRadioButton;
		private SelectScaleModelControl selectScaleModelControl;
		private SelectConnectionControl selectConnectionControl;
		private WizardPage defaultConnectionWizardPage;
		private DefaultConnectionControl defaultConnectionControl;

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AddScaleWizardForm));
			this.wizardControl = new WizardControl();
			this.welcomeWizardPage = new WelcomeWizardPage();
			this.createScaleModelWizardPage = new WizardPage();
			this.mainTableLayoutPanel = new TableLayoutPanel();
			this.scaleModelPropertiesControl = new ScaleModelPropertiesControl();
			this.completionWizardPage = new CompletionWizardPage();
			this.selectConnectionWizardPage = new WizardPage();
			this.selectConnectionControl = new SelectConnectionControl();
			this.chooseNameWizardPage = new WizardPage();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.scaleNameLabel = new Label();
			this.commentLabel = new Label();
			this.scaleNameTextBox = new TextBox();
			this.scaleCommentTextBox = new TextBox();
			this.selectScaleModelWizardPage = new WizardPage();
			this.installScaleProtocolTableLayoutPanel = new TableLayoutPanel();
			this.selectExistingModelRadioButton = new RadioButton();
			this.newModelRadioButton = new RadioButton();
			this.selectScaleModelControl = new SelectScaleModelControl();
			this.defaultConnectionWizardPage = new WizardPage();
			this.defaultConnectionControl = new DefaultConnectionControl();
			((ISupportInitialize)(this.wizardControl)).BeginInit();
			this.wizardControl.SuspendLayout();
			this.createScaleModelWizardPage.SuspendLayout();
			this.mainTableLayoutPanel.SuspendLayout();
			this.selectConnectionWizardPage.SuspendLayout();
			this.chooseNameWizardPage.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.selectScaleModelWizardPage.SuspendLayout();
			this.installScaleProtocolTableLayoutPanel.SuspendLayout();
			this.defaultConnectionWizardPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// wizardControl
			// 
			this.wizardControl.Appearance.Page.Font = ((Font)(resources.GetObject("wizardControl.Appearance.Page.Font")));
			this.wizardControl.Appearance.Page.Options.UseFont = true;
			this.wizardControl.Appearance.PageTitle.Font = ((Font)(resources.GetObject("wizardControl.Appearance.PageTitle.Font")));
			this.wizardControl.Appearance.PageTitle.Options.UseFont = true;
			this.wizardControl.Controls.Add(this.welcomeWizardPage);
			this.wizardControl.Controls.Add(this.createScaleModelWizardPage);
			this.wizardControl.Controls.Add(this.completionWizardPage);
			this.wizardControl.Controls.Add(this.selectConnectionWizardPage);
			this.wizardControl.Controls.Add(this.chooseNameWizardPage);
			this.wizardControl.Controls.Add(this.selectScaleModelWizardPage);
			this.wizardControl.Controls.Add(this.defaultConnectionWizardPage);
			resources.ApplyResources(this.wizardControl, "wizardControl");
			this.wizardControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.wizardControl.LookAndFeel.UseWindowsXPTheme = true;
			this.wizardControl.Name = "wizardControl";
			this.wizardControl.Pages.AddRange(new BaseWizardPage[] {
				this.welcomeWizardPage,
				this.selectScaleModelWizardPage,
				this.createScaleModelWizardPage,
				this.defaultConnectionWizardPage,
				this.chooseNameWizardPage,
				this.selectConnectionWizardPage,
				this.completionWizardPage});
			this.wizardControl.PrevClick += new WizardCommandButtonClickEventHandler(this.wizardControl_PrevClick);
			this.wizardControl.SelectedPageChanging += new WizardPageChangingEventHandler(this.wizardControl_SelectedPageChanging);
			this.wizardControl.NextClick += new WizardCommandButtonClickEventHandler(this.wizardControl_NextClick);
			this.wizardControl.CancelClick += new CancelEventHandler(this.wizardControl_CancelClick);
			this.wizardControl.CustomizeCommandButtons += new WizardCustomizeCommandButtonsEventHandler(this.wizardControl_CustomizeCommandButtons);
			// 
			// welcomeWizardPage
			// 
			resources.ApplyResources(this.welcomeWizardPage, "welcomeWizardPage");
			this.welcomeWizardPage.Name = "welcomeWizardPage";
			// 
			// createScaleModelWizardPage
			// 
			this.createScaleModelWizardPage.Controls.Add(this.mainTableLayoutPanel);
			resources.ApplyResources(this.createScaleModelWizardPage, "createScaleModelWizardPage");
			this.createScaleModelWizardPage.Name = "createScaleModelWizardPage";
			this.createScaleModelWizardPage.Layout += new LayoutEventHandler(this.createScaleModelWizardPage_Layout);
			this.createScaleModelWizardPage.PageCommit += new EventHandler(this.createScaleModelWizardPage_PageCommit);
			this.createScaleModelWizardPage.PageValidating += new WizardPageValidatingEventHandler(this.createScaleModelWizardPage_PageValidating);
			// 
			// mainTableLayoutPanel
			// 
			resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
			this.mainTableLayoutPanel.Controls.Add(this.scaleModelPropertiesControl, 0, 0);
			this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
			// 
			// scaleModelPropertiesControl
			// 
			resources.ApplyResources(this.scaleModelPropertiesControl, "scaleModelPropertiesControl");
			this.scaleModelPropertiesControl.Name = "scaleModelPropertiesControl";
			// 
			// completionWizardPage
			// 
			resources.ApplyResources(this.completionWizardPage, "completionWizardPage");
			this.completionWizardPage.Name = "completionWizardPage";
			this.completionWizardPage.PageCommit += new EventHandler(this.completionWizardPage_PageCommit);
			// 
			// selectConnectionWizardPage
			// 
			this.selectConnectionWizardPage.Controls.Add(this.selectConnectionControl);
			resources.ApplyResources(this.selectConnectionWizardPage, "selectConnectionWizardPage");
			this.selectConnectionWizardPage.Name = "selectConnectionWizardPage";
			this.selectConnectionWizardPage.PageRollback += new EventHandler(this.selectConnectionWizardPage_PageRollback);
			this.selectConnectionWizardPage.PageCommit += new EventHandler(this.selectConnectionWizardPage_PageCommit);
			this.selectConnectionWizardPage.PageValidating += new WizardPageValidatingEventHandler(this.selectConnectionWizardPage_PageValidating);
			// 
			// selectConnectionControl
			// 
			resources.ApplyResources(this.selectConnectionControl, "selectConnectionControl");
			this.selectConnectionControl.Name = "selectConnectionControl";
			// 
			// chooseNameWizardPage
			// 
			this.chooseNameWizardPage.Controls.Add(this.tableLayoutPanel1);
			resources.ApplyResources(this.chooseNameWizardPage, "chooseNameWizardPage");
			this.chooseNameWizardPage.Name = "chooseNameWizardPage";
			this.chooseNameWizardPage.PageCommit += new EventHandler(this.chooseNameWizardPage_PageCommit);
			this.chooseNameWizardPage.PageValidating += new WizardPageValidatingEventHandler(this.chooseNameWizardPage_PageValidating);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.scaleNameLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.commentLabel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.scaleNameTextBox, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.scaleCommentTextBox, 1, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// scaleNameLabel
			// 
			resources.ApplyResources(this.scaleNameLabel, "scaleNameLabel");
			this.scaleNameLabel.Name = "scaleNameLabel";
			// 
			// commentLabel
			// 
			resources.ApplyResources(this.commentLabel, "commentLabel");
			this.commentLabel.Name = "commentLabel";
			// 
			// scaleNameTextBox
			// 
			resources.ApplyResources(this.scaleNameTextBox, "scaleNameTextBox");
			this.scaleNameTextBox.Name = "scaleNameTextBox";
			// 
			// scaleCommentTextBox
			// 
			resources.ApplyResources(this.scaleCommentTextBox, "scaleCommentTextBox");
			this.scaleCommentTextBox.Name = "scaleCommentTextBox";
			// 
			// selectScaleModelWizardPage
			// 
			this.selectScaleModelWizardPage.Controls.Add(this.installScaleProtocolTableLayoutPanel);
			resources.ApplyResources(this.selectScaleModelWizardPage, "selectScaleModelWizardPage");
			this.selectScaleModelWizardPage.Name = "selectScaleModelWizardPage";
			this.selectScaleModelWizardPage.Layout += new LayoutEventHandler(this.selectScaleModelWizardPage_Layout);
			this.selectScaleModelWizardPage.PageCommit += new EventHandler(this.selectScaleModelWizardPage_PageCommit);
			// 
			// installScaleProtocolTableLayoutPanel
			// 
			resources.ApplyResources(this.installScaleProtocolTableLayoutPanel, "installScaleProtocolTableLayoutPanel");
			this.installScaleProtocolTableLayoutPanel.Controls.Add(this.selectExistingModelRadioButton, 0, 0);
			this.installScaleProtocolTableLayoutPanel.Controls.Add(this.newModelRadioButton, 0, 3);
			this.installScaleProtocolTableLayoutPanel.Controls.Add(this.selectScaleModelControl, 0, 1);
			this.installScaleProtocolTableLayoutPanel.Name = "installScaleProtocolTableLayoutPanel";
			// 
			// selectExistingModelRadioButton
			// 
			resources.ApplyResources(this.selectExistingModelRadioButton, "selectExistingModelRadioButton");
			this.installScaleProtocolTableLayoutPanel.SetColumnSpan(this.selectExistingModelRadioButton, 2);
			this.selectExistingModelRadioButton.Name = "selectExistingModelRadioButton";
			this.selectExistingModelRadioButton.TabStop = true;
			this.selectExistingModelRadioButton.UseVisualStyleBackColor = true;
			// 
			// newModelRadioButton
			// 
			resources.ApplyResources(this.newModelRadioButton, "newModelRadioButton");
			this.installScaleProtocolTableLayoutPanel.SetColumnSpan(this.newModelRadioButton, 2);
			this.newModelRadioButton.Name = "newModelRadioButton";
			this.newModelRadioButton.TabStop = true;
			this.newModelRadioButton.UseVisualStyleBackColor = true;
			this.newModelRadioButton.CheckedChanged += new EventHandler(this.newModelRadioButton_CheckedChanged);
			// 
			// selectScaleModelControl
			// 
			this.installScaleProtocolTableLayoutPanel.SetColumnSpan(this.selectScaleModelControl, 2);
			resources.ApplyResources(this.selectScaleModelControl, "selectScaleModelControl");
			this.selectScaleModelControl.Name = "selectScaleModelControl";
			// 
			// defaultConnectionWizardPage
			// 
			this.defaultConnectionWizardPage.Controls.Add(this.defaultConnectionControl);
			resources.ApplyResources(this.defaultConnectionWizardPage, "defaultConnectionWizardPage");
			this.defaultConnectionWizardPage.Name = "defaultConnectionWizardPage";
			this.defaultConnectionWizardPage.PageCommit += new EventHandler(this.defaultConnectionWizardPage_PageCommit);
			// 
			// defaultConnectionControl
			// 
			resources.ApplyResources(this.defaultConnectionControl, "defaultConnectionControl");
			this.defaultConnectionControl.Name = "defaultConnectionControl";
			// 
			// AddScaleWizardForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.wizardControl);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddScaleWizardForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((ISupportInitialize)(this.wizardControl)).EndInit();
			this.wizardControl.ResumeLayout(false);
			this.createScaleModelWizardPage.ResumeLayout(false);
			this.mainTableLayoutPanel.ResumeLayout(false);
			this.selectConnectionWizardPage.ResumeLayout(false);
			this.selectConnectionWizardPage.PerformLayout();
			this.chooseNameWizardPage.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.selectScaleModelWizardPage.ResumeLayout(false);
			this.installScaleProtocolTableLayoutPanel.ResumeLayout(false);
			this.installScaleProtocolTableLayoutPanel.PerformLayout();
			this.defaultConnectionWizardPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
