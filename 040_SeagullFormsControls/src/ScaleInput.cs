namespace Seagull.Forms.Controls
{
    using DevExpress.XtraGauges.Core.Model;
    using Seagull.Forms.Controls.ScaleStyles;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Provides an interface to allow the user to manipulate the weight capture
    /// status of the workcell scale. This type is intended to be able to be put 
    /// on its own in a composite application as well as used inside another
    /// user control, such as in the WeightComponentDisplay or 
    /// WeightSelectionScreen.
    /// </summary>
    /// <remarks>
    /// The following constants are intended to be used only internally to the SCALE foundation libraries.
    /// It's only because DefaultDecimalPlaces needs to be set in a custom designer (because we can't edit 
    /// the InitializeComponent() due to Visual Studio CodeDOM serialization limitations).
    /// </remarks>    
    public class ScaleInput : UserControl
    {
        #region Constants

        /// <remarks>NOT intended for external use.</remarks>    
        public const int MinimumDecimalPlaces = 0;

        /// <remarks>NOT intended for external use.</remarks>    
        public const int MaximumDecimalPlaces = 9;

        /// <remarks>NOT intended for external use.</remarks>    
        public const int DefaultDecimalPlaces = 1;

        #endregion Constants

        #region Events

        /// <summary>
        /// Fired when the scale value has changed.
        /// </summary>
        public event EventHandler OnScaleValueChanged;

        #endregion Events

        #region Member Fields

        /// <summary>
        /// This is captured from the thread that constructs the control. SetCapturedWeight sends
        /// its label write through this context, so the control must be constructed on the thread
        /// that owns its window.
        /// </summary>
        private SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        private ViewMode _viewMode;

        private bool _netWeightVisible;

        private bool _grossWeightVisible;

        private bool _tareWeightVisible;
        
        private bool _capturedWeightVisible = true;

        private bool _weightUnitsVisible = true;

        private int _digitsAfterDecimalPoint = DefaultDecimalPlaces;

        private ScaleBaseControl _activeGaugeControl;

        /// <summary>
        /// This is the lock object SelectScaleStyle takes while it replaces _activeGaugeControl.
        /// </summary>
        private object _activeGuageControlSyncObj = new object();

        private bool _captureButtonVisible;

        private bool _tareButtonVisible;

        private bool _clearTareWeightButtonVisible;

        private bool _captureTareSeparatorVisible;

        private IContainer components;

        private TableLayoutPanel scaleControlTableLayoutPane;

        private Panel gaugeControlPanel;

        private Seagull.Forms.Controls.ScaleStyles.CircularThreeFourths_DeepFire defaultScaleControlStyle;

        private TableLayoutPanel errorTableLayoutPanel;

        private Label errorLabel;

        private Panel gaugeAndErrorPanel;

        private TableLayoutPanel displayedWeightTableLayoutPanel;

        private Label capturedWeightLabel;

        private Label netWeightLabel;

        private Label grossWeightLabel;

        private Label tareWeightLabel;

        private Label capturedWeightValueLabel;

        private Label netWeightValueLabel;

        private Label grossWeightValueLabel;

        private Label tareWeightValueLabel;

        private ToolStrip scaleInputToolStrip;

        private ToolStripButton captureToolStripButton;

        private ToolStripButton tareToolStripButton;

        private ToolStripButton clearTareWeightToolStripButton;

        private ToolStripSeparator captureTareToolStripSeparator;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ScaleInput class.
        /// </summary>
        public ScaleInput()
        {
            // Required to support the Visual Studio Winforms designer
            this.InitializeComponent();

            // This goes through the captured synchronization context, so it already requires a
            // context on the constructing thread. It leaves the captured weight blank until the
            // first capture.
            this.SetCapturedWeight(string.Empty);
            
            // From here on the field holds a gauge. SelectScaleStyle only ever replaces it with
            // the non-null instance it is given, and SetScaleValue, OnBackColorChanged and
            // SetScaleTypeProperties use it without a null check.
            _activeGaugeControl = this.defaultScaleControlStyle;

            // These setters show the buttons and, through the VisibleChanged handlers, recompute
            // the separator and capture width. The backing fields start false, so the initial
            // state is set explicitly here.
            this.CaptureButtonVisible = true;
            
            this.TareButtonVisible = true;
            
            this.ClearTareWeightButtonVisible = true;
        }

        #endregion

        #region Members

        /// <summary>
        /// Gets the synchronization context for this window.
        /// </summary>
        [Browsable(false)]
        public SynchronizationContext SynchronizationContext
        {
            // This returns the context captured at construction, for callers that need to reach
            // the control's thread.
            get { return _synchronizationContext; }
        }

        /// <summary>
        /// Gets the active scale control.
        /// </summary>
        [Browsable(false)]
        public ScaleBaseControl ActiveGaugeControl
        {
            // This reference is replaced on every style change, and the old gauge is disposed, so
            // callers should read it again rather than keep it.
            get { return _activeGaugeControl; }
        }

        /// <summary>
        /// Gets or sets whether the capture button is visible.
        /// </summary>
        [Browsable(false)]
        public bool CaptureButtonVisible
        {
            get { return _captureButtonVisible; }
            // The getter returns the field, not the item's Visible. ToolStripItem.Visible reads
            // false while its ToolStrip is hidden, so UpdateToolStrip would otherwise see every
            // button as hidden and never show the strip again.
            set { this.captureToolStripButton.Visible = _captureButtonVisible = value; }
        }

        /// <summary>
        /// Gets or sets whether the tare button is visible.
        /// </summary>
        [Browsable(false)]
        public bool TareButtonVisible
        {
            get { return _tareButtonVisible; }
            set { this.tareToolStripButton.Visible = _tareButtonVisible = value; }
        }

        /// <summary>
        /// Gets or sets whether the clear tare weight button is visible.
        /// </summary>
        [Browsable(false)]
        public bool ClearTareWeightButtonVisible
        {
            get { return _clearTareWeightButtonVisible; }
            set { this.clearTareWeightToolStripButton.Visible = _clearTareWeightButtonVisible = value; }
        }

        /// <summary>
        /// Gets or sets whether the separator between the capture button and
        /// tare / clear tare weight buttons (if visible) is visible.
        /// </summary>
        [Browsable(false)]
        public bool CaptureTareSeparatorVisible
        {
            get { return _captureTareSeparatorVisible; }
            set { this.captureTareToolStripSeparator.Visible = _captureTareSeparatorVisible = value; }
        }

        /// <summary>
        /// Gets the capture button.
        /// </summary>
        [Browsable(false)]
        public ToolStripButton CaptureButton
        {
            // This is exposed so callers can attach Click handlers. Its Enabled state is
            // overwritten by Load and by every UpdateView.
            get { return this.captureToolStripButton; }
        }

        /// <summary>
        /// Gets the tare button.
        /// </summary>
        [Browsable(false)]
        public ToolStripButton TareButton
        {
            get { return this.tareToolStripButton; }
        }

        /// <summary>
        /// Gets the clear tare weight button.
        /// </summary>
        [Browsable(false)]
        public ToolStripButton ClearTareWeightButton
        {
            get { return this.clearTareWeightToolStripButton; }
        }

        /// <summary>
        /// Gets or sets whether the displayed captured weight is visible.
        /// </summary>
        [Browsable(false)]
        public bool CapturedWeightVisible
        {
            get { return _capturedWeightVisible; }
            set
            {
                _capturedWeightVisible = value;

                // Show or hide the captured weight labels.
                this.capturedWeightLabel.Visible = value;
                this.capturedWeightValueLabel.Visible = value;

                // Each visibility change re-checks whether the weight panel needs a cell at all.
                this.UpdateWeightPanel();
            }
        }

        /// <summary>
        /// Gets or sets whether the displayed net weight is visible.
        /// </summary>
        [Browsable(false)]
        public bool NetWeightVisible
        {
            get { return _netWeightVisible; }
            set
            {
                _netWeightVisible = value;

                this.netWeightLabel.Visible = value;
                this.netWeightValueLabel.Visible = value;

                this.UpdateWeightPanel();
            }
        }

        /// <summary>
        /// Gets or sets whether the displayed gross weight is visible.
        /// </summary>
        [Browsable(false)]
        public bool GrossWeightVisible
        {
            get { return _grossWeightVisible; }
            set
            {
                _grossWeightVisible = value;

                this.grossWeightLabel.Visible = value;
                this.grossWeightValueLabel.Visible = value;

                this.UpdateWeightPanel();
            }
        }

        /// <summary>
        /// Gets or sets whether the displayed tare weight is visible.
        /// </summary>
        [Browsable(false)]
        public bool TareWeightVisible
        {
            get { return _tareWeightVisible; }
            set
            {
                _tareWeightVisible = value;

                this.tareWeightLabel.Visible = value;
                this.tareWeightValueLabel.Visible = value;

                this.UpdateWeightPanel();
            }
        }

        /// <summary>
        /// Gets or sets whether the displayed weight units is visible.
        /// </summary>
        [Browsable(false)]
        public bool WeightUnitsVisible
        {
            get { return _weightUnitsVisible; }
            set { _weightUnitsVisible = value; }
        }

        /// <summary>
        /// Gets or sets whether the weight is formatted with the specified
        /// amount of decimal places.
        /// </summary>
        [Browsable(false)]
        public int DigitsAfterDecimalPoint
        {
            get { return _digitsAfterDecimalPoint; }
            set { _digitsAfterDecimalPoint = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the ration between the active gauge and it.s control. If a gauge isn't active, then the
        /// default value (100%) is given.
        /// </summary>
        public float GaugeSizeRatio
        {
            get
            {
                if (_activeGaugeControl != null)
                {
                    return this._activeGaugeControl.GaugeSizeRatio;
                }

                // When there is no gauge, the value 1.0 means it would fill its whole cell.
                return 1.0f;
            }
        }

        /// <summary>
        /// Used to retrieve the member gaugeAndErrorPanel's cell size from the TableLayoutPanel
        /// because this type knows about that, but external callers don't; similar to the GaugeSizeRatio
        /// except not specific to the scale gauge.
        /// </summary>
        public Size GaugeControlCellSize
        {
            get
            {
                // The sizes come from the last layout pass, so they can be stale until the table
                // has laid out. The cell is wherever gaugeAndErrorPanel sits, which the designer
                // puts at column 0, row 0.
                int[] widths = this.scaleControlTableLayoutPane.GetColumnWidths();
                int[] heights = this.scaleControlTableLayoutPane.GetRowHeights();

                int colIndex = this.scaleControlTableLayoutPane.GetColumn(this.gaugeAndErrorPanel);
                int rowIndex = this.scaleControlTableLayoutPane.GetRow(this.gaugeAndErrorPanel);

                return new Size(widths[colIndex], heights[rowIndex]);
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {            
            base.OnBackColorChanged(e);

            // The back colour is pushed down to the weight panel and to the gauge. The gauge
            // paints its face from ScaleBackgroundColor, not from BackColor.
            this.displayedWeightTableLayoutPanel.BackColor = this.BackColor;

            _activeGaugeControl.ScaleBackgroundColor = this.BackColor;
        }

        /// <summary>
        /// Sets the view mode.
        /// </summary>
        /// <param name="viewMode">View Mode to set</param>
        public void SetViewMode(ViewMode viewMode)
        {
            _viewMode = viewMode;
            // Passing nulls keeps the current button visibility. Only the enablement and the gauge
            // or error display follow the new mode.
            this.UpdateView(null, null, null);
        }

        /// <summary>
        /// Sets the view mode.
        /// </summary>
        public void SetViewMode(
            ViewMode viewMode,
            bool showCaptureButton,
            bool showTareButton,
            bool showClearTareWeightButton)
        {
            _viewMode = viewMode;
            this.UpdateView(
                showCaptureButton,
                showTareButton,
                showClearTareWeightButton);
        }

        /// <summary>
        /// Gets the current view mode.
        /// </summary>
        public ViewMode GetViewMode()
        {
            return _viewMode;
        }

        /// <summary>
        /// Get the properties of the scale control which are specific to its scale type.
        /// </summary>
        /// <param name="circularScaleProperties"> Circular scale gauge properties. Assigned a value if the scale type is Circular.</param>
        /// <param name="digitalScaleProperties">  Digital scale gauge properties. Assigned a value if the scale type is Digital.</param>
        public void GetScaleTypeProperties(out CircularScaleProperties circularScaleProperties, out DigitalScaleProperties digitalScaleProperties)
        {
            // Both out values are cleared first, so the caller gets null for the family that is
            // not active, and both are null for a gauge of neither family.
            circularScaleProperties = null;
            digitalScaleProperties = null;

            if (_activeGaugeControl is CircularScaleBaseControl)
            {
                (_activeGaugeControl as CircularScaleBaseControl).GetCircularScaleProperties(out circularScaleProperties);
            }
            else if (_activeGaugeControl is DigitalScaleBaseControl)
            {
                (_activeGaugeControl as DigitalScaleBaseControl).GetDigitalScaleProperties(out digitalScaleProperties);
            }
        }

        /// <summary>
        /// Set unique properties for a given scale type. Used internally after switching to a new scale type so as to maintain
        /// user settings which were not changed at design time.
        /// Private variant of SetScaleTypeProperties()
        /// </summary>
        /// <param name="circularScaleProperties">Circular scale gauge properties. Represents unique properties of a CircularScale.</param>
        /// <param name="digitalScaleProperties"> Digital scale gauge properties. Represents unique properties of a DigitalScale.    </param>
        private void SetScaleTypeProperties(CircularScaleProperties circularScaleProperties, DigitalScaleProperties digitalScaleProperties)
        {
            // Hold the lock until the control has been sent to prevent other threads from
            // selecting the gauge while in use.
            lock (_activeGaugeControl)
            {
                // A null argument, or properties for the other family, is ignored. At most one of
                // the two is applied.
                if ((circularScaleProperties != null) && _activeGaugeControl is CircularScaleBaseControl)
                {
                    (_activeGaugeControl as CircularScaleBaseControl).UpdateCircularScaleProperties(circularScaleProperties);
                }
                else if ((digitalScaleProperties != null) && _activeGaugeControl is DigitalScaleBaseControl)
                {
                    (_activeGaugeControl as DigitalScaleBaseControl).UpdateDigitalScaleProperties(digitalScaleProperties);
                }
            }
        }


        /// <summary>
        /// Gets a read only collection of all supported scale styles.
        /// </summary>
        public static ReadOnlyCollection<ScaleStyle> SupportedScaleStyles
        {
            // A new read-only wrapper over the shared static array is returned each time, so
            // callers cannot change the list. It offers eight styles; the two quarter styles are
            // named and validated elsewhere but are not listed here.
            get { return new ReadOnlyCollection<ScaleStyle>(_supportedScaleStyles); }
        }

        /// <summary>
        /// Gets a read only collection of all supported scale color themes.
        /// </summary>
        public static ReadOnlyCollection<ScaleColorTheme> SupportedScalesColorThemes
        {
            get { return new ReadOnlyCollection<ScaleColorTheme>(_supportedScalesColorThemes); }
        }

        /// <summary>
        /// Gets current scales type and color theme.
        /// </summary>
        /// <param name="scalesType">Current scales type.</param>
        /// <param name="colorTheme">Current scales color theme.</param>
        public static void GetDefaultScalesAppearance(out ScaleStyle scalesType, out ScaleColorTheme colorTheme)
        {
            // This always returns the same pair regardless of any instance's state. It matches the
            // designer's default gauge, CircularThreeFourths_DeepFire.
            scalesType = new ScaleStyle(Properties.Resources.ScaleType_CircularThreeFourths, ScaleStyleEnum.CircularThreeFourths);
            colorTheme = new ScaleColorTheme(Properties.Resources.ScaleColorTheme_DeepFire, ScaleColorThemeEnum.DeepFire);
        }

        /// <summary>
        /// Gets the scales type name.
        /// </summary>
        /// <param name="scalesTypeEnum">Scales type.</param>
        public static string GetScalesTypeName(ScaleStyleEnum scalesTypeEnum)
        {
            // Values not listed, including out-of-range casts, give an empty name.
            switch (scalesTypeEnum)
            {
                case ScaleStyleEnum.CircularFull:
                    return Properties.Resources.ScaleType_CircularFull;

                case ScaleStyleEnum.CircularHalf:
                    return Properties.Resources.ScaleType_CircularHalf;

                case ScaleStyleEnum.CircularQuarterLeft:
                    return Properties.Resources.ScaleType_CircularQuarterLeft;

                case ScaleStyleEnum.CircularQuarterRight:
                    return Properties.Resources.ScaleType_CircularQuarterRight;

                case ScaleStyleEnum.CircularThreeFourths:
                    return Properties.Resources.ScaleType_CircularThreeFourths;

                case ScaleStyleEnum.CircularWide:
                    return Properties.Resources.ScaleType_CircularWide;

                case ScaleStyleEnum.Digital5x14Matrix:
                    return Properties.Resources.ScaleType_Digital_5x14Matrix;

                case ScaleStyleEnum.Digital8x14Matrix:
                    return Properties.Resources.ScaleType_Digital_8x14Matrix;

                case ScaleStyleEnum.DigitalSevenSegment:
                    return Properties.Resources.ScaleType_Digital_SevenSegment;

                case ScaleStyleEnum.DigitalFourteenSegment:
                    return Properties.Resources.ScaleType_Digital_FourteenSegment;

                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Gets the color theme name.
        /// </summary>
        /// <param name="colorThemeEnum">Color Theme.</param>
        public static string GetColorThemeName(ScaleColorThemeEnum colorThemeEnum)
        {
            switch (colorThemeEnum)
            {
                case ScaleColorThemeEnum.AfricaSunset:
                    return Properties.Resources.ScaleColorTheme_AfricaSunset;

                case ScaleColorThemeEnum.CleanWhite:
                    return Properties.Resources.ScaleColorTheme_CleanWhite;

                case ScaleColorThemeEnum.DarkNight:
                    return Properties.Resources.ScaleColorTheme_DarkNight;

                case ScaleColorThemeEnum.DeepFire:
                    return Properties.Resources.ScaleColorTheme_DeepFire;

                case ScaleColorThemeEnum.GothicMat:
                    return Properties.Resources.ScaleColorTheme_GothicMat;

                case ScaleColorThemeEnum.IceColdZone:
                    return Properties.Resources.ScaleColorTheme_IceColdZone;

                case ScaleColorThemeEnum.Mechanical:
                    return Properties.Resources.ScaleColorTheme_Mechanical;

                case ScaleColorThemeEnum.PureDark:
                    return Properties.Resources.ScaleColorTheme_PureDark;

                case ScaleColorThemeEnum.ShiningDark:
                    return Properties.Resources.ScaleColorTheme_ShiningDark;

                case ScaleColorThemeEnum.SilverBlur:
                    return Properties.Resources.ScaleColorTheme_SilverBlur;

                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Returns whether the specified combination of scales type and styles is valid or not. This is to validate
        /// the inputs to the SelectScaleAppearance method.
        /// </summary>
        /// <param name="scalesTypeEnum">Scale type.</param>
        /// <param name="colorThemeEnum">Scale theme.</param>        
        public static bool IsValidScalesAppearance(ScaleStyleEnum scalesTypeEnum, ScaleColorThemeEnum colorThemeEnum)
        {
            // The combination is valid only if both the style and the theme are recognised. For
            // example, an out-of-range style with DeepFire gives false.
            bool typeMatch = false, themeMatch = false;

            switch (scalesTypeEnum)
            {
                case ScaleStyleEnum.CircularQuarterLeft:
                case ScaleStyleEnum.CircularQuarterRight:
                case ScaleStyleEnum.CircularHalf:
                case ScaleStyleEnum.CircularThreeFourths:
                case ScaleStyleEnum.CircularFull:
                case ScaleStyleEnum.CircularWide:
                case ScaleStyleEnum.Digital5x14Matrix:
                case ScaleStyleEnum.Digital8x14Matrix:
                case ScaleStyleEnum.DigitalSevenSegment:
                case ScaleStyleEnum.DigitalFourteenSegment:
                    typeMatch = true;
                    break;
                default:
                    break;
            }

            switch (colorThemeEnum)
            {
                case ScaleColorThemeEnum.DarkNight:
                case ScaleColorThemeEnum.DeepFire:
                case ScaleColorThemeEnum.IceColdZone:
                case ScaleColorThemeEnum.GothicMat:
                case ScaleColorThemeEnum.ShiningDark:
                case ScaleColorThemeEnum.AfricaSunset:
                case ScaleColorThemeEnum.Mechanical:
                case ScaleColorThemeEnum.SilverBlur:                    
                case ScaleColorThemeEnum.PureDark:
                case ScaleColorThemeEnum.CleanWhite:
                    themeMatch = true;
                    break;
                default:
                    break;
            }

            if (typeMatch)
                return themeMatch;
            return false;
        }

        /// <summary>
        /// Select the scales to be used.
        /// </summary>
        /// <param name="settings">Scale appearance settings</param>
        public void SelectScaleAppearance(ScaleAppearanceSettings settings)
        {
            ScaleBaseControl newGauge = null;

            // If a digital type was selected, then create the common digital gauge control, passing
            // it a display mode and a theme.
            if (this.IsDigitalScaleType(settings.ScaleType))
            {
                DigitalGaugeDisplayMode displayMode = FindDigitalGaugeDisplayMode(settings.ScaleType);
                DigitalColorThemeData theme = FindDigitalColorThemeData(settings.ScaleColorTheme);

                // A null theme means no digital gauge is created, and the caller keeps the current
                // gauge.
                if (theme != null)
                {
                    newGauge = new Seagull.Forms.Controls.ScaleStyles.Digital_Generic(displayMode, theme);
                }
            }
            else
            {
                // Search the assembly to find a style with the proper type attributes.
                object[] Attributes;
                // Every type in this assembly is scanned on each call. Only the first
                // ScaleTypeAttribute of each type is compared, and the first type matching both
                // style and theme wins. If two types share a pair, the result depends on the order
                // GetTypes returns them in, which is not fixed.
                foreach (Type loopType in this.GetType().Assembly.GetTypes())
                {
                    // Get the attributes for this type.
                    Attributes = loopType.GetCustomAttributes(typeof(ScaleTypeAttribute), false);
                    if ((Attributes.Length > 0)
                        && (((ScaleTypeAttribute)Attributes[0]).ScaleStyle == settings.ScaleType)
                        && (((ScaleTypeAttribute)Attributes[0]).ScaleColorTheme == settings.ScaleColorTheme))
                    {
                        // Create an instance of the type (which will be derived from ScaleBaseControl).
                        newGauge = (ScaleBaseControl)Activator.CreateInstance(loopType);

                        // When we find a style that works break out of the loop
                        break;
                    }
                }
            }
            // When no gauge was built (no matching theme, or no attributed type), the current
            // gauge stays and the remaining settings below are still applied.
            if (newGauge != null)
                this.SelectScaleStyle(newGauge);
            this.BorderStyle = settings.BorderStyle;
            this.CapturedWeightVisible = settings.ShowCapturedWeight;
            this.NetWeightVisible = settings.ShowNetWeight;
            this.TareWeightVisible = settings.ShowTareWeight;
            this.GrossWeightVisible = settings.ShowGrossWeight;
            this.WeightUnitsVisible = settings.ShowWeightUnits;
            this.DigitsAfterDecimalPoint = settings.TextWeightDecimalPlaces;
            // This runs after the visibility setters so that UpdateView re-applies the
            // captured-weight visibility and button states from the new values. The
            // SetScaleTypeProperties call comes last so that the settings' properties override
            // whatever SelectScaleStyle copied from the previous gauge.
            this.UpdateView(
                settings.ShowCaptureButton,
                settings.ShowTareButton,
                settings.ShowClearTareWeightButton);

            // Store the scale type properties to these gauges, as they have to be
            // restored every time the scale is updated and re-selected.
            this.SetScaleTypeProperties(settings.CircularScaleProperties, settings.DigitalScaleProperties);
        }

        /// <summary>
        /// Updates the view based on the current view mode and scale editors.
        /// </summary>
        public void UpdateView(
            bool? showCaptureButton,
            bool? showTareButton,
            bool? showClearTareWeightButton)
        {
            // A null argument leaves that button's visibility as it was. Only non-null values
            // change it.
            if (showCaptureButton != null)
            {
                this.CaptureButtonVisible = (bool)showCaptureButton;
            }

            if (showTareButton != null)
            {
                this.TareButtonVisible = (bool)showTareButton;
            }

            if (showClearTareWeightButton != null)
            {
                this.ClearTareWeightButtonVisible = (bool)showClearTareWeightButton;
            }

            // Only enable toold strip buttons if view mode is normal.
            this.EnableToolStripButtons(_viewMode == ViewMode.Normal);

            // This must follow the three setters above, because UpdateToolStrip reads their fields
            // to decide whether the strip is shown.
            this.UpdateToolStrip();

            // All modes re-apply the captured-weight visibility. Only Preview shows the gauge;
            // Test and Normal put the no-data message in its place.
            switch (_viewMode)
            {
                    // Don't show any gauge.
                case ViewMode.Test:
                    this.SetCapturedWeightVisible(_capturedWeightVisible);
                    this.ShowGauge(false);
                    break;

                    // A gauge is shown only in preview view.
                case ViewMode.Preview:
                    this.SetCapturedWeightVisible(_capturedWeightVisible);
                    this.ShowGauge(true);
                    break;

                case ViewMode.Normal:
                default:
                    this.SetCapturedWeightVisible(_capturedWeightVisible);
                    this.ShowGauge(false);
                    break;
            }
        }

        /// <summary>
        /// Update whether the weight panel is shown at all.
        /// </summary>
        private void UpdateWeightPanel()
        {
            // Update whether the captured weight, net weight, gross weight, and
            // tare weight panel is visible.
            if (this.CapturedWeightVisible ||
                this.NetWeightVisible ||
                this.GrossWeightVisible ||
                this.TareWeightVisible)
            {
                // Adding a control that is already a child does not duplicate it; it puts the
                // panel back in cell (0,1). Removing it in the else branch means it occupies no
                // cell at all while nothing is shown.
                this.scaleControlTableLayoutPane.Controls.Add(
                    this.displayedWeightTableLayoutPanel, 0, 1);

                this.displayedWeightTableLayoutPanel.Visible = true;
            }
            else
            {
                this.displayedWeightTableLayoutPanel.Visible = false;
                // The panel is hidden before it is taken out of the layout.
                this.scaleControlTableLayoutPane.Controls.Remove(
                    this.displayedWeightTableLayoutPanel);
            }
        }

        /// <summary>
        /// Update whether the toolstrip is visible.
        /// </summary>
        private void UpdateToolStrip()
        {
            // Update whether the capture, tare, and clear tare weight button
            // toolstrip is visible.
            if (this.CaptureButtonVisible ||
                this.TareButtonVisible ||
                this.ClearTareWeightButtonVisible)
            {
                // The toolstrip lives in cell (0,2). It is re-added or removed under the same rule
                // as the weight panel.
                this.scaleControlTableLayoutPane.Controls.Add(
                    this.scaleInputToolStrip, 0, 2);

                this.scaleInputToolStrip.Visible = true;
            }
            else
            {
                this.scaleInputToolStrip.Visible = false;
                this.scaleControlTableLayoutPane.Controls.Remove(
                    this.scaleInputToolStrip);
            }
        }

        /// <summary>
        /// Enable the toolstrip buttons.
        /// </summary>
        /// <param name="bEnable"></param>
        private void EnableToolStripButtons(bool bEnable)
        {
            // Enablement is applied to all three buttons, whether or not they are visible.
            this.captureToolStripButton.Enabled = bEnable;
            this.tareToolStripButton.Enabled = bEnable;
            this.clearTareWeightToolStripButton.Enabled = bEnable;
        }

        /// <summary>
        /// Update whether the toolstrip separator between the capture button and
        /// tare / clear tare weight separators is visible.
        /// </summary>
        private void UpdateToolStripSeparators()
        {
            // The separator appears only when the capture button and at least one of tare or clear
            // tare are visible. For example, capture on, tare off and clear on gives true.
            this.CaptureTareSeparatorVisible =
                this.CaptureButtonVisible &&
                (this.TareButtonVisible || this.ClearTareWeightButtonVisible);
        }

        /// <summary>
        /// Find if scaleStyleEnum is a digital scale type.
        /// </summary>
        /// <param name="scaleStyleEnum">
        /// Scale style enum. Used to decide whther the scale style is digital or circular.
        /// </param>
        private bool IsDigitalScaleType(ScaleStyleEnum scaleStyleEnum)
        {
            // Anything other than the four digital styles takes the circular path, including
            // out-of-range values.
            bool isDigitalScale = false;
            switch (scaleStyleEnum)
            {
                case ScaleStyleEnum.Digital5x14Matrix:
                case ScaleStyleEnum.Digital8x14Matrix:
                case ScaleStyleEnum.DigitalSevenSegment:
                case ScaleStyleEnum.DigitalFourteenSegment:
                    isDigitalScale = true;
                    break;
                default:
                    isDigitalScale = false;
                    break;
            }
            return isDigitalScale;
        }

        /// <summary>
        /// Find the Digital Gauge Display Mode .
        /// </summary>
        /// <param name="scaleStyleEnum">
        /// Scale style enum. Used to decide the gauges display in 7, 14, 8x14 or 5x14 segment.
        /// </param>
        private DigitalGaugeDisplayMode FindDigitalGaugeDisplayMode(ScaleStyleEnum scaleStyleEnum)
        {
            // Non-digital styles fall through to FourteenSegment. Only digital styles reach this
            // method from SelectScaleAppearance.
            DigitalGaugeDisplayMode gaugeDisplayMode = DigitalGaugeDisplayMode.FourteenSegment;

            switch (scaleStyleEnum)
            {
                case ScaleStyleEnum.Digital5x14Matrix:
                    gaugeDisplayMode = DigitalGaugeDisplayMode.Matrix5x8;
                    break;

                case ScaleStyleEnum.Digital8x14Matrix:
                    gaugeDisplayMode = DigitalGaugeDisplayMode.Matrix8x14;
                    break;

                case ScaleStyleEnum.DigitalSevenSegment:
                    gaugeDisplayMode = DigitalGaugeDisplayMode.SevenSegment;
                    break;

                case ScaleStyleEnum.DigitalFourteenSegment:
                    gaugeDisplayMode = DigitalGaugeDisplayMode.FourteenSegment;
                    break;
            }

            return gaugeDisplayMode;
        }

        
        private DigitalColorThemeData FindDigitalColorThemeData(ScaleColorThemeEnum colorThemeEnum)
        {
            // This stays null when no row matches. The table has one row for each theme in
            // _supportedScalesColorThemes, and the first match wins.
            DigitalColorThemeData theme = null;

            // Look for the theme which matches.
            foreach (DigitalColorThemeData curTheme in DigitalColorThemeTable)
            {
                if (curTheme.ThemeEnum == colorThemeEnum)
                {
                    theme = curTheme;
                    break;
                }
            }
            return theme;
        }

        /// <summary>
        /// The array order is the order in which the styles are listed to callers.
        /// </summary>
        private static readonly ScaleStyle[] _supportedScaleStyles = 
         {
             #region CircularStyles

             // Circular Scales
             new ScaleStyle(Properties.Resources.ScaleType_CircularHalf, ScaleStyleEnum.CircularHalf),
             new ScaleStyle(Properties.Resources.ScaleType_CircularThreeFourths, ScaleStyleEnum.CircularThreeFourths),
             new ScaleStyle(Properties.Resources.ScaleType_CircularFull, ScaleStyleEnum.CircularFull),
             new ScaleStyle(Properties.Resources.ScaleType_CircularWide, ScaleStyleEnum.CircularWide),
             
             #endregion CircularStyles

             #region DigitalStyles

             // Digital 
             new ScaleStyle(Properties.Resources.ScaleType_Digital_5x14Matrix, ScaleStyleEnum.Digital5x14Matrix),
             new ScaleStyle(Properties.Resources.ScaleType_Digital_8x14Matrix, ScaleStyleEnum.Digital8x14Matrix),
             new ScaleStyle(Properties.Resources.ScaleType_Digital_SevenSegment, ScaleStyleEnum.DigitalSevenSegment),
             new ScaleStyle(Properties.Resources.ScaleType_Digital_FourteenSegment, ScaleStyleEnum.DigitalFourteenSegment),
             #endregion DigitalStyles
         };

        private static readonly ScaleColorTheme[] _supportedScalesColorThemes =
        {
            new ScaleColorTheme(Properties.Resources.ScaleColorTheme_AfricaSunset, ScaleColorThemeEnum.AfricaSunset),
            new ScaleColorTheme(Properties.Resources.ScaleColorTheme_CleanWhite, ScaleColorThemeEnum.CleanWhite),
            new ScaleColorTheme(Properties.Resources.ScaleColorTheme_DarkNight, ScaleColorThemeEnum.DarkNight),            
            new ScaleColorTheme(Properties.Resources.ScaleColorTheme_DeepFire, ScaleColorThemeEnum.DeepFire),            
            new ScaleColorTheme(Properties.Resources.ScaleColorTheme_GothicMat, ScaleColorThemeEnum.GothicMat),            
            new ScaleColorTheme(Properties.Resources.ScaleColorTheme_IceColdZone, ScaleColorThemeEnum.IceColdZone),
            new ScaleColorTheme(Properties.Resources.ScaleColorTheme_Mechanical, ScaleColorThemeEnum.Mechanical),            
            new ScaleColorTheme(Properties.Resources.ScaleColorTheme_PureDark, ScaleColorThemeEnum.PureDark),            
            new ScaleColorTheme(Properties.Resources.ScaleColorTheme_ShiningDark, ScaleColorThemeEnum.ShiningDark),
            new ScaleColorTheme(Properties.Resources.ScaleColorTheme_SilverBlur, ScaleColorThemeEnum.SilverBlur)            
        };

        /// <summary>
        /// There is one entry per supported theme. Because lookup stops at the first match, a
        /// duplicate theme row further down would never be used.
        /// </summary>
        private static readonly DigitalColorThemeData[] DigitalColorThemeTable = new DigitalColorThemeData[]
        {
            new DigitalColorThemeData (ScaleColorThemeEnum.AfricaSunset, DigitalBackgroundShapeSetType.Style7, ("Color:#00FFFFFF"), ("Color:WhiteSmoke"), null, 0f),
            new DigitalColorThemeData (ScaleColorThemeEnum.CleanWhite, DigitalBackgroundShapeSetType.Style11, ("Color:#C8C8C8"), ("Color:Black"), null, 0f),

            new DigitalColorThemeData (ScaleColorThemeEnum.DarkNight, DigitalBackgroundShapeSetType.Style2, ("Color:#0FD4F2FF"), ("Color:#D4F2FF"), null, 0f),
            new DigitalColorThemeData (ScaleColorThemeEnum.DeepFire, DigitalBackgroundShapeSetType.Style3, ("Color:#0FFF5000"), ("Color:#FF5000"), null, 0f),

            new DigitalColorThemeData (ScaleColorThemeEnum.GothicMat, DigitalBackgroundShapeSetType.Style5, ("Color:#0FC0C0C0"), ("Color:Silver"), null, 0f),
            new DigitalColorThemeData (ScaleColorThemeEnum.IceColdZone, DigitalBackgroundShapeSetType.Style4, ("Color:#34000000"), ("Color:Black"), null, 0f			),
            new DigitalColorThemeData (ScaleColorThemeEnum.Mechanical, DigitalBackgroundShapeSetType.Style8, ("Color:#00FFFFFF"), ("Color:WhiteSmoke"), null, 0f),
            
            new DigitalColorThemeData (ScaleColorThemeEnum.PureDark, DigitalBackgroundShapeSetType.Style10, ("Color:#404040"), ("Color:#FFFFFA"), null, 0f),
            new DigitalColorThemeData (ScaleColorThemeEnum.ShiningDark, DigitalBackgroundShapeSetType.Style6, ("Color:#00FFFFFF"), ("Color:WhiteSmoke"), null, 0f),
            new DigitalColorThemeData (ScaleColorThemeEnum.SilverBlur, DigitalBackgroundShapeSetType.Style9, ("Color:#00FFFFFF"), ("Color:DimGray"), ("Color:Black"), 2f)
        };

        /// <summary>
        /// Swaps the active gauge. The order matters: the old gauge's properties are read first,
        /// then it is removed, the new one is created and given those properties, the layout values
        /// are copied, and only then is the old gauge disposed. Moving Dispose earlier would make
        /// the copied values come from a disposed control.
        /// </summary>
        private void SelectScaleStyle(ScaleBaseControl newGaugeControl)
        {
            // Take a lock so that no other threads attempt to concurrently
            // change which gauge is active.
            lock (_activeGuageControlSyncObj)
            {
                ScaleBaseControl previousGaugeControl = _activeGaugeControl;

                // Get the scale properties to object holders. This is done to compare the properties with
                // the properties of the gauge it is being switched to.
                CircularScaleProperties circularScaleProperties;
                DigitalScaleProperties digitalScaleProperties;
                // This must run before _activeGaugeControl is reassigned, because
                // GetScaleTypeProperties reads the gauge that is active at the time of the call.
                GetScaleTypeProperties(out circularScaleProperties, out digitalScaleProperties);

                this.scaleControlTableLayoutPane.SuspendLayout();
                this.scaleInputToolStrip.SuspendLayout();
                this.gaugeControlPanel.SuspendLayout();
                this.SuspendLayout();
                
                // Remove the previous gauge.
                if (_activeGaugeControl != null
                    && this.gaugeControlPanel.Controls.Contains(_activeGaugeControl))
                {
                    this.gaugeControlPanel.Controls.Remove(_activeGaugeControl);
                }

                // Set the active gauge
                // Create the control so we know that a handle has been allocated in advance.
                newGaugeControl.CreateControl();
                _activeGaugeControl = newGaugeControl;

                // If the previous control was of the same type as the new control, then use the
                // previous control's settings forthe new control.
                if (_activeGaugeControl != null)
                {
                    // Properties carry over only when the old and new gauges are the same family
                    // (circular to circular or digital to digital). Across families the new gauge
                    // keeps its own defaults, because the other family's out value is null.
                    if ((_activeGaugeControl is CircularScaleBaseControl) && (circularScaleProperties != null))
                    {
                        (_activeGaugeControl as CircularScaleBaseControl).UpdateCircularScaleProperties(circularScaleProperties);
                    }
                    else if (newGaugeControl is DigitalScaleBaseControl && digitalScaleProperties != null)
                    {
                        (_activeGaugeControl as DigitalScaleBaseControl).UpdateDigitalScaleProperties(digitalScaleProperties);
                    }
                }
                
                // The new gauge takes the old gauge's Dock, Location, Name, Size, TabIndex and
                // BackColor. For example, after the first swap the new gauge is named
                // "defaultScaleControlStyle". The old gauge is removed from the panel above before
                // it is disposed here.
                if (previousGaugeControl != null)
                {
                    // Copy over all of the standard control properties.
                    _activeGaugeControl.Dock = previousGaugeControl.Dock;
                    _activeGaugeControl.Location = previousGaugeControl.Location;
                    _activeGaugeControl.Name = previousGaugeControl.Name;
                    _activeGaugeControl.Size = previousGaugeControl.Size;
                    _activeGaugeControl.TabIndex = previousGaugeControl.TabIndex;
                    _activeGaugeControl.BackColor = previousGaugeControl.BackColor;

                    // Get rid of the previous control, not needed anymore.
                    previousGaugeControl.Dispose();
                    previousGaugeControl = null;
                }

                // Add the control to the panel where it resides so it will be visible.
                this.gaugeControlPanel.Controls.Add(_activeGaugeControl);

                // ResumeLayout(false) only lifts the suspension and does not force a layout pass.
                // The layout happens later, when the panel next lays out after the Add above.
                this.scaleControlTableLayoutPane.ResumeLayout(false);
                this.scaleInputToolStrip.ResumeLayout(false);
                this.gaugeControlPanel.ResumeLayout(false);
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Sets the displayed scale value to the provided weight.
        /// </summary>
        public void SetScaleValue(
            double fNetWeight,
            string szNetWeight,
            string szGrossWeight,
            string szTareWeight)
        {
            // Update the scale.
            this._activeGaugeControl.UpdateValue(fNetWeight);

            // Unlike SetCapturedWeight, these writes and the gauge update are not marshalled, so
            // callers must already be on the control's thread.
            this.netWeightValueLabel.Text = szNetWeight;
            this.grossWeightValueLabel.Text = szGrossWeight;
            this.tareWeightValueLabel.Text = szTareWeight;
        }

        /// <summary>
        /// Trigger the OnScaleValueChanged event.
        /// </summary>
        public void FireScaleValueChangedEvent()
        {
            // Fire an event if something is listening;
            if (this.OnScaleValueChanged != null)
            {
                this.OnScaleValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sets the displayed captured weight value to the provided weight.
        /// </summary>
        public void SetCapturedWeight(string szCapturedWeight)
        {
            // Update the displayed captured weight value.
            _synchronizationContext.Send(
                new SendOrPostCallback(
                    delegate(Object obj) 
                    { 
                        // Send blocks the caller until this has run on the captured context. The
                        // closure captures szCapturedWeight, and the state argument is not used.
                        this.capturedWeightValueLabel.Text = szCapturedWeight; 
                    }), null);
        }

        /// <summary>
        /// Shows or hides the displayed captured weight label and its value.
        /// </summary>
        private void SetCapturedWeightVisible(bool isVisible)
        {
            // This changes only the two labels. It does not touch _capturedWeightVisible or the
            // weight panel's place in the layout.
            this.capturedWeightLabel.Visible = isVisible;
            this.capturedWeightValueLabel.Visible = isVisible;
        }

        /// <summary>
        /// Hides or shows the gauge depending on the value passed in and also whether a data timeout occurred.
        /// </summary>
        /// <param name="show">Whether the scale should be shown.</param>
        public void ShowGauge(bool show)
        {
            // The flag maps to a message. True passes null, which shows the gauge. False passes
            // the "no data received" resource text, which replaces the gauge with the error panel.
            this.ShowGauge(show ? null : Seagull.Forms.Controls.Properties.Resources.ScaleCommunication_NoDataReceived);
        }

        /// <summary>
        /// Hides or shows the gauge depending upon the error message.
        /// </summary>
        /// <param name="errorMessage">The message to display if an error occurred</param>
        public void ShowGauge(string errorMessage)
        {
            // A null message shows the gauge. Any non-null message shows the error panel instead
            // of the gauge.
            if (errorMessage != null)
            {
                this.gaugeControlPanel.Visible = false;
                this.errorTableLayoutPanel.Visible = true;
                // The assignment is skipped when the same message repeats.
                if (this.errorLabel.Text != errorMessage)
                {
                    this.errorLabel.Text = errorMessage;
                }
            }
            else
            {
                this.gaugeControlPanel.Visible = true;
                this.errorTableLayoutPanel.Visible = false;
            }
        }

        /// <summary>
        /// Sizes the capture button to fill the strip width left over after the visible tare,
        /// clear-tare and separator items, each charged the strip's left and right padding, plus
        /// two more pixels. For example: width 300, padding 2+2, tare 40, clear 40, separator 6
        /// gives 300 - 44 - 44 - 10 - 2 = 200.
        /// </summary>
        private void UpdateCaptureButtonSize()
        {
            int toolStripWidth = this.scaleInputToolStrip.Width;

            int padding = this.scaleInputToolStrip.Padding.Right + this.scaleInputToolStrip.Padding.Left;

            if (this.TareButtonVisible)
            {
                toolStripWidth -= this.tareToolStripButton.Width + padding;
            }

            if (this.ClearTareWeightButtonVisible)
            {
                toolStripWidth -= this.clearTareWeightToolStripButton.Width + padding;
            }

            if (this.CaptureTareSeparatorVisible)
            {
                toolStripWidth -= this.captureTareToolStripSeparator.Width + padding;
            }

            toolStripWidth -= 2;

            // The button never goes below 30 pixels, even if it then overflows the strip width.
            if (toolStripWidth < 30)
            {
                // Don't make the button narrower than it's length.
                this.CaptureButton.Width = 30;
            }
            else
            {
                this.CaptureButton.Width = toolStripWidth;
            }
        }

        #region Events

        /// <summary>
        /// The buttons start disabled. They are enabled only when UpdateView runs in Normal mode.
        /// In the default Normal mode, Load shows the no-data message rather than the gauge.
        /// </summary>
        private void ScalesControl_Load(object sender, EventArgs e)
        {
            this.displayedWeightTableLayoutPanel.BackColor = this.BackColor;
            this.tareToolStripButton.Enabled = false;
            this.clearTareWeightToolStripButton.Enabled = false;
            this.captureToolStripButton.Enabled = false;
            this.ShowGauge(_viewMode == ViewMode.Preview);
        }

        /// <summary>
        /// The separator is recomputed before the width, because UpdateCaptureButtonSize subtracts
        /// the separator only when CaptureTareSeparatorVisible is set.
        /// </summary>
        private void scaleInputToolStrip_SizeChanged(object sender, EventArgs e)
        {
            this.UpdateToolStripSeparators();
            this.UpdateCaptureButtonSize();
        }

        private void tareToolStripButton_VisibleChanged(object sender, EventArgs e)
        {
            this.UpdateToolStripSeparators();
            this.UpdateCaptureButtonSize();
        }

        private void clearTareWeightToolStripButton_VisibleChanged(object sender, EventArgs e)
        {
            this.UpdateToolStripSeparators();
            this.UpdateCaptureButtonSize();
        }

        #endregion Events

        /// <summary>
        /// The components container is disposed here; child controls are disposed by the base
        /// class.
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
        /// Designer-generated code. The rest of the class relies on it creating
        /// defaultScaleControlStyle and placing the three rows in cells (0,0), (0,1) and (0,2). The
        /// toolstrip item order sets the left-to-right order of the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScaleInput));
            this.scaleControlTableLayoutPane = new System.Windows.Forms.TableLayoutPanel();
            this.gaugeAndErrorPanel = new System.Windows.Forms.Panel();
            this.gaugeControlPanel = new System.Windows.Forms.Panel();
            this.defaultScaleControlStyle = new Seagull.Forms.Controls.ScaleStyles.CircularThreeFourths_DeepFire();
            this.errorTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.errorLabel = new System.Windows.Forms.Label();
            this.displayedWeightTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.capturedWeightLabel = new System.Windows.Forms.Label();
            this.netWeightLabel = new System.Windows.Forms.Label();
            this.grossWeightLabel = new System.Windows.Forms.Label();
            this.tareWeightLabel = new System.Windows.Forms.Label();
            this.capturedWeightValueLabel = new System.Windows.Forms.Label();
            this.netWeightValueLabel = new System.Windows.Forms.Label();
            this.grossWeightValueLabel = new System.Windows.Forms.Label();
            this.tareWeightValueLabel = new System.Windows.Forms.Label();
            this.scaleInputToolStrip = new System.Windows.Forms.ToolStrip();
            this.clearTareWeightToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.tareToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.captureTareToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.captureToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.scaleControlTableLayoutPane.SuspendLayout();
            this.gaugeAndErrorPanel.SuspendLayout();
            this.gaugeControlPanel.SuspendLayout();
            this.errorTableLayoutPanel.SuspendLayout();
            this.displayedWeightTableLayoutPanel.SuspendLayout();
            this.scaleInputToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // scaleControlTableLayoutPane
            // 
            resources.ApplyResources(this.scaleControlTableLayoutPane, "scaleControlTableLayoutPane");
            this.scaleControlTableLayoutPane.Controls.Add(this.gaugeAndErrorPanel, 0, 0);
            this.scaleControlTableLayoutPane.Controls.Add(this.displayedWeightTableLayoutPanel, 0, 1);
            this.scaleControlTableLayoutPane.Controls.Add(this.scaleInputToolStrip, 0, 2);
            this.scaleControlTableLayoutPane.Name = "scaleControlTableLayoutPane";
            // 
            // gaugeAndErrorPanel
            // 
            this.gaugeAndErrorPanel.Controls.Add(this.gaugeControlPanel);
            this.gaugeAndErrorPanel.Controls.Add(this.errorTableLayoutPanel);
            resources.ApplyResources(this.gaugeAndErrorPanel, "gaugeAndErrorPanel");
            this.gaugeAndErrorPanel.Name = "gaugeAndErrorPanel";
            // 
            // gaugeControlPanel
            // 
            this.gaugeControlPanel.Controls.Add(this.defaultScaleControlStyle);
            resources.ApplyResources(this.gaugeControlPanel, "gaugeControlPanel");
            this.gaugeControlPanel.Name = "gaugeControlPanel";
            // 
            // defaultScaleControlStyle
            // 
            resources.ApplyResources(this.defaultScaleControlStyle, "defaultScaleControlStyle");
            this.defaultScaleControlStyle.MajorTickDivisions = 8;
            this.defaultScaleControlStyle.MaxValue = 240F;
            this.defaultScaleControlStyle.MinorTickDivisions = 5;
            this.defaultScaleControlStyle.MinValue = 0F;
            this.defaultScaleControlStyle.Name = "defaultScaleControlStyle";
            this.defaultScaleControlStyle.ScaleBackgroundColor = System.Drawing.Color.White;
            this.defaultScaleControlStyle.TabStop = false;
            this.defaultScaleControlStyle.TickMarkTextPointSize = 12F;
            // 
            // errorTableLayoutPanel
            // 
            this.errorTableLayoutPanel.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.errorTableLayoutPanel, "errorTableLayoutPanel");
            this.errorTableLayoutPanel.Controls.Add(this.errorLabel, 0, 0);
            this.errorTableLayoutPanel.Name = "errorTableLayoutPanel";
            // 
            // errorLabel
            // 
            resources.ApplyResources(this.errorLabel, "errorLabel");
            this.errorLabel.Name = "errorLabel";
            // 
            // displayedWeightTableLayoutPanel
            // 
            resources.ApplyResources(this.displayedWeightTableLayoutPanel, "displayedWeightTableLayoutPanel");
            this.displayedWeightTableLayoutPanel.Controls.Add(this.capturedWeightLabel, 0, 0);
            this.displayedWeightTableLayoutPanel.Controls.Add(this.netWeightLabel, 0, 1);
            this.displayedWeightTableLayoutPanel.Controls.Add(this.grossWeightLabel, 0, 2);
            this.displayedWeightTableLayoutPanel.Controls.Add(this.tareWeightLabel, 0, 3);
            this.displayedWeightTableLayoutPanel.Controls.Add(this.capturedWeightValueLabel, 1, 0);
            this.displayedWeightTableLayoutPanel.Controls.Add(this.netWeightValueLabel, 1, 1);
            this.displayedWeightTableLayoutPanel.Controls.Add(this.grossWeightValueLabel, 1, 2);
            this.displayedWeightTableLayoutPanel.Controls.Add(this.tareWeightValueLabel, 1, 3);
            this.displayedWeightTableLayoutPanel.Name = "displayedWeightTableLayoutPanel";
            // 
            // capturedWeightLabel
            // 
            resources.ApplyResources(this.capturedWeightLabel, "capturedWeightLabel");
            this.capturedWeightLabel.Name = "capturedWeightLabel";
            // 
            // netWeightLabel
            // 
            resources.ApplyResources(this.netWeightLabel, "netWeightLabel");
            this.netWeightLabel.Name = "netWeightLabel";
            // 
            // grossWeightLabel
            // 
            resources.ApplyResources(this.grossWeightLabel, "grossWeightLabel");
            this.grossWeightLabel.Name = "grossWeightLabel";
            // 
            // tareWeightLabel
            // 
            resources.ApplyResources(this.tareWeightLabel, "tareWeightLabel");
            this.tareWeightLabel.Name = "tareWeightLabel";
            // 
            // capturedWeightValueLabel
            // 
            resources.ApplyResources(this.capturedWeightValueLabel, "capturedWeightValueLabel");
            this.capturedWeightValueLabel.Name = "capturedWeightValueLabel";
            // 
            // netWeightValueLabel
            // 
            resources.ApplyResources(this.netWeightValueLabel, "netWeightValueLabel");
            this.netWeightValueLabel.Name = "netWeightValueLabel";
            // 
            // grossWeightValueLabel
            // 
            resources.ApplyResources(this.grossWeightValueLabel, "grossWeightValueLabel");
            this.grossWeightValueLabel.Name = "grossWeightValueLabel";
            // 
            // tareWeightValueLabel
            // 
            resources.ApplyResources(this.tareWeightValueLabel, "tareWeightValueLabel");
            this.tareWeightValueLabel.Name = "tareWeightValueLabel";
            // 
            // scaleInputToolStrip
            // 
            this.scaleInputToolStrip.CanOverflow = false;
            this.scaleInputToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.scaleInputToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearTareWeightToolStripButton,
            this.tareToolStripButton,
            this.captureTareToolStripSeparator,
            this.captureToolStripButton});
            resources.ApplyResources(this.scaleInputToolStrip, "scaleInputToolStrip");
            this.scaleInputToolStrip.Name = "scaleInputToolStrip";
            this.scaleInputToolStrip.TabStop = true;
            this.scaleInputToolStrip.SizeChanged += new System.EventHandler(this.scaleInputToolStrip_SizeChanged);
            // 
            // clearTareWeightToolStripButton
            // 
            this.clearTareWeightToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clearTareWeightToolStripButton.Image = global::Seagull.Forms.Controls.Properties.Resources.ClearTare;
            resources.ApplyResources(this.clearTareWeightToolStripButton, "clearTareWeightToolStripButton");
            this.clearTareWeightToolStripButton.Name = "clearTareWeightToolStripButton";
            this.clearTareWeightToolStripButton.VisibleChanged += new System.EventHandler(this.clearTareWeightToolStripButton_VisibleChanged);
            // 
            // tareToolStripButton
            // 
            this.tareToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tareToolStripButton.Image = global::Seagull.Forms.Controls.Properties.Resources.Tare;
            resources.ApplyResources(this.tareToolStripButton, "tareToolStripButton");
            this.tareToolStripButton.Name = "tareToolStripButton";
            this.tareToolStripButton.VisibleChanged += new System.EventHandler(this.tareToolStripButton_VisibleChanged);
            // 
            // captureTareToolStripSeparator
            // 
            this.captureTareToolStripSeparator.Name = "captureTareToolStripSeparator";
            resources.ApplyResources(this.captureTareToolStripSeparator, "captureTareToolStripSeparator");
            // 
            // captureToolStripButton
            // 
            resources.ApplyResources(this.captureToolStripButton, "captureToolStripButton");
            this.captureToolStripButton.AutoToolTip = false;
            this.captureToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.captureToolStripButton.Name = "captureToolStripButton";
            // 
            // ScaleInput
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scaleControlTableLayoutPane);
            this.Name = "ScaleInput";
            this.Load += new System.EventHandler(this.ScalesControl_Load);
            this.scaleControlTableLayoutPane.ResumeLayout(false);
            this.scaleControlTableLayoutPane.PerformLayout();
            this.gaugeAndErrorPanel.ResumeLayout(false);
            this.gaugeControlPanel.ResumeLayout(false);
            this.errorTableLayoutPanel.ResumeLayout(false);
            this.errorTableLayoutPanel.PerformLayout();
            this.displayedWeightTableLayoutPanel.ResumeLayout(false);
            this.displayedWeightTableLayoutPanel.PerformLayout();
            this.scaleInputToolStrip.ResumeLayout(false);
            this.scaleInputToolStrip.PerformLayout();
            this.ResumeLayout(false);
        }
        
        #endregion Methods

        #region Types

        /// <summary>
        /// Available modes for the scale input control.
        /// </summary>
        public enum ViewMode
        {
            /// <summary>
            /// Normal view mode.
            /// </summary>
            Normal,

            /// <summary>
            /// Test view mode.
            /// </summary>
            Test,

            /// <summary>
            /// Preview view mode.
            /// </summary>
            Preview
        }

        #endregion

    }

}
