using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using PrintStation.Support;
using PrintStation.Library.Graphics;
using Seagull.Repository;
using PrintStation.Library;
using System.Resources;
using PrintStation.Library.UI;

namespace PrintStation.UI.Windows
{
    public partial class StartupWindow : UserControl
    {
        #region Private members
        /// <summary>
        /// Grid this control is shown in. Show and Hide add the control to and remove it from the
        /// grid's children instead of opening a window.
        /// </summary>
        private Grid _owner;
        #endregion

        #region routedEventArgs
        /// <summary>
        /// Both events bubble, but they are raised after Hide has removed the control from the
        /// owner grid. They therefore reach only handlers attached directly to this control.
        /// </summary>
        public static readonly RoutedEvent ExitButtonClickEvent =
        EventManager.RegisterRoutedEvent("ExitButtonClick",
                                            RoutingStrategy.Bubble,
                                            typeof(RoutedEventHandler),
                                            typeof(StartupWindow));

        public event RoutedEventHandler ExitButtonClick
        {
            add { AddHandler(ExitButtonClickEvent, value); }
            remove { RemoveHandler(ExitButtonClickEvent, value); }
        }

        public static readonly RoutedEvent OKButtonClickEvent =
        EventManager.RegisterRoutedEvent("OKButtonClick",
                                            RoutingStrategy.Bubble,
                                            typeof(RoutedEventHandler),
                                            typeof(StartupWindow));

        public event RoutedEventHandler OKButtonClick
        {
            add { AddHandler(OKButtonClickEvent, value); }
            remove { RemoveHandler(OKButtonClickEvent, value); }
        }
        #endregion Events

        #region Properties
        /// <summary>
        /// Reads and writes go straight to the startup panel; nothing is stored here.
        /// </summary>
        public string SiteLocation
        {
            get 
            {
                return _startupPanel.SiteLocation; 
            }
            set
            {
                _startupPanel.SiteLocation = value;
            }
        }
        #endregion Properties

        public StartupWindow(Grid owner) 
        {
            InitializeComponent();
            _owner = owner;
        }

        #region Button click event handlers
        /// <summary>
        /// Close the window and call the down stream event listeners
        /// </summary>
        /// <param name="sender">This paramter is either the "OK" or the "Cancel" button</param>
        /// <param name="e">Generic Event args</param>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            bool repoFolderExists = false;
            // An ArgumentException from FromPath is treated as a missing folder, so an unparsable
            // path shows the same message as one that does not exist.
            try
            {
                //For some XP combinations 'RepositoryFolder.FromPath' throws the IO ArgumentException
                //So the If structure is used to handle this situation.
                repoFolderExists = RepositoryFolder.FromPath(this.SiteLocation).Exists();
            }
            catch (ArgumentException){ }
                
            // On failure the control stays shown and focus returns to the location box.
            // OKButtonClick is raised only for an existing folder.
            if (repoFolderExists != true)
            {
                string formatString = PrintStation.Properties.Resources.Message_InvalidFolder;
                string message = string.Format(formatString, this.SiteLocation);
                string title = PrintStation.Properties.Resources.Control_MainWindowTitle;
                MessageBox.Show(message, title);
                _startupPanel.SetLocationFocus();
                return;
            }

            this.Hide();
            this.RaiseEvent(new RoutedEventArgs(StartupWindow.OKButtonClickEvent));
        }

        /// <summary>
        /// Close the window and call the down stream event listeners
        /// </summary>
        /// <param name="sender">Generic sender</param>
        /// <param name="e">Generic Event args</param>
        private void ButtonExit_Click(object sender, RoutedEventArgs e)
        {
            this.Hide(); 
            this.RaiseEvent(new RoutedEventArgs(StartupWindow.ExitButtonClickEvent));
        }
        #endregion Button click event handlers.

        #region Window Event handlers
        /// <summary>
        /// Override the Loaded event handler so that we can fade in when the window appears
        /// </summary>
        /// <param name="sender">Generic sender</param>
        /// <param name="e">Generic Event args</param>
        private void StartupWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opacity and visibility are reset first because Hide collapses the control, and
            // Loaded runs again each time Show re-adds it.
            this.Opacity = 1.00;
            this.Visibility = System.Windows.Visibility.Visible;
            //  Start the fade in effect
            Library.Graphics.FadeInEffect fadein = new FadeInEffect(1.00); //The amount of seconds the fade in takes.
            fadein.Start(this);
        }
        #endregion Window Event Handlers

        #region Private member functions
        /// <summary>
        /// Display this window 
        /// </summary>
        public void Show()
        {
            // Adding the control while it is already in the grid throws, since a WPF element can
            // have only one logical parent. Call Hide before showing it again.
            _owner.Children.Add(this);
        }

        /// <summary>
        /// Hide this window
        /// </summary>
        public void Hide()
        {
            _owner.Children.Remove(this);
            this.Visibility = Visibility.Collapsed;
        }
        #endregion Private member Functions
    }
}
