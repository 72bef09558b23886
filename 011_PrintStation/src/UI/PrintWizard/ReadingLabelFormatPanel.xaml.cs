using System.Windows;
using System.Windows.Controls;

namespace PrintStation.UI.PrintWizard
{
    /// <summary>
    /// The control that includes a message indicating that we're reading the 
    /// document and a progress bar indicating that the operation is indeed
    /// in progress.
    /// </summary>
    public partial class ReadingLabelFormatPanel : UserControl
    {
        public ReadingLabelFormatPanel()
        {
            InitializeComponent();
            // The panel is visible from construction.
            this.Start();
        }

        #region Public methods
        /// <summary>
        /// Starts the reading animation.
        /// </summary>
        public void Start()
        {
            // Start and Stop only change opacity. The progress bar keeps running while hidden and
            // still takes layout space.
            _stackPanelControls.Opacity = 1;
        }

        /// <summary>
        /// Stops the reading animation.
        /// </summary>
        public void Stop()
        {
            _stackPanelControls.Opacity = 0;
        }
        #endregion
    }   // End of ReadingLabelFormatPanel
}
