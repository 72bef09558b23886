using System.Collections.ObjectModel;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public interface IOptionsPage
    {
        string OptionsPageName { get; }
        /// <summary>
        /// The view model shown when this page is selected in the options tree.
        /// </summary>
        IOptionsPageViewModel ViewModel { get; }
        string ViewContext { get; }

        ObservableCollection<IOptionsPage> ChildPages { get; }

        IOptionsPage OptionsParent { get; }

        bool IsActionGroup { get; }

        bool IsExpanded { get; set; }

        #region Specific contextmenu commands

        void ExecuteNew();
        bool CanExecuteNew { get; }

        void ExecuteCopy();
        bool CanExecuteCopy { get; }

        void ExecuteCut();
        bool CanExecuteCut { get; }

        void ExecutePaste();
        bool CanExecutePaste { get; }

        void ExecuteDelete();

        bool CanExecuteDelete { get; }

        void ExecuteMoveUp();
        bool CanExecuteMoveUp { get; }

        void ExecuteMoveDown();
        bool CanExecuteMoveDown { get; }

        void ExecuteDuplicate();
        bool CanExecuteDuplicate { get; }
        #endregion

        /// <summary>
        /// specify wherher the item can be moved up and down
        /// if this value return false, the Move Up and Down options will not be displayed in the menu
        /// </summary>
        bool IsActionMovable { get; }
    }
}
