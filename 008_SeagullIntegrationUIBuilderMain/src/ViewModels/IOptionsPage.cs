using Caliburn.Micro;
using System.Collections.ObjectModel;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// A node in the options page tree. OptionsParent points up, ChildPages points down, and
    /// ViewModel holds the page content.
    /// </summary>
    public interface IOptionsPage {        
        
        #region Utility Properties

        string OptionsPageName { get; }
        IOptionsPageViewModel ViewModel { get; }
        string ViewContext { get; }

        // Child Pages

        ObservableCollection<IOptionsPage> ChildPages { get; }

        /// <summary>
        /// This is the inverse of ChildPages, so moving a page has to update both.
        /// </summary>
        IOptionsPage OptionsParent { get; }

        // Used to set visibility of group items for Actions page
        bool IsActionGroup { get; }

        // Used to hide move up/down buttons and margins if the item is not movable
        bool IsActionMovable { get; }

        // Whether the item is expanded or not (if it has any child items)
        bool IsExpanded { get; set; }       

        #endregion

        #region Commands                              

        // New ///////////////////////////

        void ExecuteNew();
        /// <summary>
        /// Caliburn.Micro pairs each Can guard with its action by name, so renaming only one of a
        /// pair breaks the guard.
        /// </summary>
        bool CanExecuteNew { get; }

        // Copy //////////////////////////

        void ExecuteCopy();
        bool CanExecuteCopy { get; }

        // Cut //////////////////////////

        void ExecuteCut();
        bool CanExecuteCut { get; }

        // Paste //////////////////////////

        void ExecutePaste();
        bool CanExecutePaste { get; }

        // Delete ///////////////////////////

        void ExecuteDelete();
        bool CanExecuteDelete { get; }


        // MoveUp //////////////////////////

        void ExecuteMoveUp();
        bool CanExecuteMoveUp { get; }


        // MoveDown //////////////////////////

        void ExecuteMoveDown();
        bool CanExecuteMoveDown { get; }

        // Duplicate //////////////////////////

        void ExecuteDuplicate();
        bool CanExecuteDuplicate { get; }


        #endregion

    }
}
