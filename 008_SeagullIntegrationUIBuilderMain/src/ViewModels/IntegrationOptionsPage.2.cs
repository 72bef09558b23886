using System;
using System.Collections.ObjectModel;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// Represents an options page of an integration.
    /// </summary>
    public class IntegrationOptionsPage : IOptionsPage, IHelpIndexProvider
    {
        /// <summary>
        /// Initializes a new instance of the IntegrationOptionsPage class.
        /// </summary>
        /// <param name="optionsPageName">The name of the Options page container menu.</param>
        /// <param name="viewModel">The view model that this container wraps.</param>
        /// <param name="viewContext">String identifying which view should be used to show the <paramref name="viewModel"/>.</param>
        public IntegrationOptionsPage(string optionsPageName, IOptionsPageViewModel viewModel, string viewContext)
        {
            // The name is required because the help index and the tree text are built from it; the
            // null or empty check throws before any state is set.
            if(string.IsNullOrEmpty(optionsPageName)) { throw new ArgumentNullException("OptionsPageName"); }

            this.OptionsPageName = optionsPageName;
            this.ViewModel = viewModel;
            this.ViewContext = viewContext;
            // Starts empty and expanded so child pages added later are visible in the tree at
            // once.
            this.ChildPages = new ObservableCollection<Builder.Main.ViewModels.IOptionsPage>();
            this.IsExpanded = true;
        }

        /// <summary>
        /// The options Page menu text.
        /// </summary>
        public string OptionsPageName { get; private set; }

        /// <summary>
        /// The options page view model.
        /// </summary>
        public IOptionsPageViewModel ViewModel { get; private set; }

        /// <summary>
        /// The options page view context.
        /// </summary>
        public string ViewContext { get; private set; }

        /// <summary>
        /// The options page child pages collection.
        /// </summary>
        public ObservableCollection<IOptionsPage> ChildPages { get; private set; }

        /// <summary>
        /// The page's immediate parent.
        /// </summary>
        public IOptionsPage OptionsParent
        {
            get
            {
                // Always null, so this page is treated as a top-level node.
                return null;
            }
        }

        /// <summary>
        /// This option page is never an action group.
        /// </summary>
        public bool IsActionGroup
        {
            // All the command flags below are false and their actions empty, so the page cannot be
            // edited, moved or copied from the tree.
            get { return false; }
        }

        /// <summary>
        /// The page cannot be moved.
        /// </summary>
        public bool IsActionMovable
        {
            get { return false; }
        }

        /// <summary>
        /// Is this page expanded in tree.
        /// </summary>
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Not supported for this page; does nothing.
        /// </summary>
        public void ExecuteNew()
        {
        }

        /// <summary>
        /// Determines if ExecuteNew is allow to run.
        /// </summary>
        public bool CanExecuteNew
        {
            get { return false; }
        }

        /// <summary>
        /// Not supported for this page; does nothing.
        /// </summary>
        public void ExecuteCopy()
        {
        }

        /// <summary>
        /// Determines if ExecuteCopy is allow to run.
        /// </summary>
        public bool CanExecuteCopy
        {
            get { return false; }
        }

        /// <summary>
        /// Not supported for this page; does nothing.
        /// </summary>
        public void ExecuteCut()
        {
        }

        /// <summary>
        /// Determines if ExecuteCut is allow to run.
        /// </summary>
        public bool CanExecuteCut
        {
            get { return false; }
        }

        /// <summary>
        /// Not supported for this page; does nothing.
        /// </summary>
        public void ExecutePaste()
        {
        }

        /// <summary>
        /// Determines if ExecutePaste is allow to run.
        /// </summary>
        public bool CanExecutePaste
        {
            get { return false; }
        }

        /// <summary>
        /// Not supported for this page; does nothing.
        /// </summary>
        public void ExecuteDelete()
        {
        }

        /// <summary>
        /// Determines if ExecuteDelete is allow to run.
        /// </summary>
        public bool CanExecuteDelete
        {
            get { return false; }
        }

        /// <summary>
        /// Not supported for this page; does nothing.
        /// </summary>
        public void ExecuteMoveUp()
        {
        }

        /// <summary>
        /// Determines if ExecuteMoveUp is allow to run.
        /// </summary>
        public bool CanExecuteMoveUp
        {
            get { return false; }
        }

        /// <summary>
        /// Not supported for this page; does nothing.
        /// </summary>
        public void ExecuteMoveDown()
        {
        }

        /// <summary>
        /// Determines if ExecuteMoveDown is allow to run.
        /// </summary>
        public bool CanExecuteMoveDown
        {
            get { return false; }
        }

        /// <summary>
        /// Not supported for this page; does nothing.
        /// </summary>
        public void ExecuteDuplicate()
        {
        }

        /// <summary>
        /// Determines if ExecuteDuplicate is allow to run.
        /// </summary>
        public bool CanExecuteDuplicate
        {
            get { return false; }
        }

        #region IHelpIndexProvider Members

        /// <summary>
        /// Returns the help index for this option page.  Implements <see cref="IHelpIndexProvider"/>.
        /// </summary>
        public virtual string HelpIndex
        {
            get
            {
                // Unreachable through the constructor, which rejects an empty name, but guards
                // subclasses that override HelpIndex and call it.
                if(string.IsNullOrEmpty(this.OptionsPageName)) { return HelpHelper.DefaultHelpIndex; }

                if(this.ViewModel is IntegrationViewModelBase)
                {
                    // This one page has a help file whose name differs from its menu text, so it
                    // is mapped explicitly.
                    if(this.OptionsPageName == Builder.Main.Properties.Resources.DatabaseIntegration_NewRecordDetection)
                    {
                        return "PropertyPage_RecordDetection.htm";
                    }
                    else
                    {
                        // Other integration pages map to their name without spaces, e.g. "Output
                        // Options" gives "PropertyPage_OutputOptions.htm"; renaming a page changes
                        // its help file.
                        return string.Format("PropertyPage_{0}.htm", this.OptionsPageName.Replace(" ", string.Empty));
                    }
                }
                else if(this.ViewModel is IntegrationVariableOptionsViewModel)
                {
                    return "PropertyPage_Variables.htm";
                }
                else if(this.ViewModel is IntegrationGeneralOptionsViewModel)
                {
                    return "PropertyPage_Integration.htm";
                }
                // View models not matched above share the default help topic.
                return Builder.Main.Utilities.HelpHelper.DefaultHelpIndex;
            }
        }

        /// <summary>
        /// Shows customized help text.  <see cref="IOptionsPage.DoHelp"/>.
        /// </summary>
        public virtual void DoHelp()
        {
            Builder.Main.Utilities.HelpHelper.ShowBuilderHelp(this.HelpIndex);
        }

        #endregion
    }
}
