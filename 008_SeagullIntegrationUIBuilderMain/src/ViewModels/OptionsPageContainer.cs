/*
 * Conducts a tree of options pages as a Caliburn.Micro conductor, where each page may carry a view
 * model and child pages. The subclass's CreateOptionsPageCollection builds the tree lazily on the
 * first read of OptionsPageCollection. The first root page is then selected, and every page view
 * model and the CollectionChanged event are notified. Selecting a page goes through the shared
 * UndoRedoOperation, and the newly selected page's view model is activated when it is a screen.
 * ActionOptionsPageContainer builds its tree from an action group.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
  public abstract class OptionsPageContainerBase : Caliburn.Micro.Conductor<Caliburn.Micro.IScreen>
  {
    public OptionsPageContainerBase(IntegrationViewModelBase integrationViewModel)
    {
      IntegrationViewModel = integrationViewModel;
    }

    private bool _isInitialized;

    public delegate void NotifyOptionsPageCollectionChangedEventHandler(object sender, bool changedForCreation);

    public event NotifyOptionsPageCollectionChangedEventHandler CollectionChanged;

    public IntegrationViewModelBase IntegrationViewModel { get; private set; }

    public ObservableCollection<IOptionsPage> OptionsPageCollection
    {
      get
      {
        if (_optionsPageCollection == null)
        {
          // The flag stays false while the tree is built, so a NotifyOfCollectionChanged call made
          // meanwhile returns at once. Without it, the call would read OptionsPageCollection,
          // which is still null, and start another build.
          _isInitialized = false;
          _optionsPageCollection = CreateOptionsPageCollection();
          // Set straight into the field, so the default page is neither recorded for undo nor
          // passed to ActivateSelectedPage.
          _selectedOptionsPage = GetDefaultSelectedPage(_optionsPageCollection);
          _isInitialized = true;

          var changedForCreation = true;
          NotifyOfCollectionChangedCore(changedForCreation);
        }

        return _optionsPageCollection;
      }
    }

    private ObservableCollection<IOptionsPage> _optionsPageCollection;

    protected abstract ObservableCollection<IOptionsPage> CreateOptionsPageCollection();

    public IOptionsPage SelectedOptionsPage
    {
      get
      {
        return _selectedOptionsPage;
      }
      set
      {
        // The field changes only inside this lambda, which receives whichever value
        // UndoRedoOperation applies out of the old and new values submitted here.
        UndoRedoOperation.SubmitAndExecute(_selectedOptionsPage, value, settingValue =>
                                                                          {
                                                                            if (settingValue == null)
                                                                            {
                                                                              _selectedOptionsPage = settingValue;
                                                                              NotifyOfPropertyChange(() => SelectedOptionsPage);
                                                                              return;
                                                                            }

                                                                            IOptionsPage newSelectedOptionsPage;

                                                                            // A page with no view model is replaced by the first
                                                                            // child of the first root page, whichever page was
                                                                            // chosen, when that root has children; this needs
                                                                            // OptionsPageCollection to be non-empty.
                                                                            if (settingValue.ViewModel == null && OptionsPageCollection[0].ChildPages.Count > 0)
                                                                            {
                                                                              newSelectedOptionsPage = OptionsPageCollection[0].ChildPages[0];
                                                                            }
                                                                            else
                                                                            {
                                                                              newSelectedOptionsPage = settingValue;
                                                                            }

                                                                            // When the resolved page is already selected,
                                                                            // nothing is activated or notified;
                                                                            // ActivateSelectedPage runs before the field is
                                                                            // updated, so it still receives the old page.
                                                                            if (_selectedOptionsPage != newSelectedOptionsPage)
                                                                            {
                                                                              ActivateSelectedPage(_selectedOptionsPage, newSelectedOptionsPage);
                                                                              _selectedOptionsPage = newSelectedOptionsPage;
                                                                              NotifyOfPropertyChange(() => SelectedOptionsPage);
                                                                            }
                                                                          },
                                                              true, true);
      }
    }

    private IOptionsPage _selectedOptionsPage;

    protected UndoRedoOperation UndoRedoOperation
    {
      // Resolved from the IoC container on every access rather than cached.
      get { return Caliburn.Micro.IoC.Get<UndoRedoOperation>(); }
    }

    public bool CanContainPrintAction { get; protected set; }

    protected virtual IOptionsPage GetDefaultSelectedPage(ObservableCollection<IOptionsPage> optionsPageCollection)
    {
      if (optionsPageCollection != null && optionsPageCollection.Count > 0)
      {
        return optionsPageCollection[0];
      }
      return null;
    }

    protected virtual void ActivateSelectedPage(IOptionsPage oldSelectedPage, IOptionsPage newSelectedPage)
    {
      // A page whose view model is null or not an IScreen leaves the conductor's active item as it
      // was.
      var screen = (newSelectedPage != null ? newSelectedPage.ViewModel as Caliburn.Micro.IScreen : null);
      if (screen != null)
      {
        base.ActivateItem(screen);
      }
    }

    private IEnumerable<IOptionsPageViewModel> GetAllOptionsPageViewModel()
    {
      var result = new List<IOptionsPageViewModel>();
      foreach (var optionsPage in OptionsPageCollection)
      {
        GetAllOptionsPageViewModel(optionsPage, result);
      }
      // Distinct drops a view model shared by several pages, so each view model receives
      // OnCollectionChanged once.
      return result.Distinct();
    }

    /// <summary>
    /// Visits pages depth first, adding a page's own view model before those of its children.
    /// </summary>
    private static void GetAllOptionsPageViewModel(IOptionsPage optionsPage, List<IOptionsPageViewModel> viewModelList)
    {
      if (optionsPage == null)
        return;

      if (optionsPage.ViewModel != null)
        viewModelList.Add(optionsPage.ViewModel);

      foreach (var childPage in optionsPage.ChildPages)
      {
        GetAllOptionsPageViewModel(childPage, viewModelList);
      }
    }

    public void NotifyOfCollectionChanged()
    {
      var changedForCreation = false;
      NotifyOfCollectionChangedCore(changedForCreation);
    }

    private void NotifyOfCollectionChangedCore(bool changedForCreation)
    {
      if (!_isInitialized)
        return;

      // Each page view model is told first, then the CollectionChanged subscribers, with false for
      // later changes and true for the first build.
      foreach (var optionsPageViewModel in GetAllOptionsPageViewModel())
      {
        optionsPageViewModel.OnCollectionChanged();
      }

      if (CollectionChanged != null)
        CollectionChanged(this, changedForCreation);
    }
  }

  class ActionOptionsPageContainer : OptionsPageContainerBase
  {
    public ActionOptionsPageContainer(ActionGroup actionGroup, IntegrationViewModelBase integrationViewModel, bool canContainPrintAction)
      : base(integrationViewModel)
    {
      _actionGroup = actionGroup;
      base.CanContainPrintAction = canContainPrintAction;
    }

    private ActionGroup _actionGroup;

    protected override ObservableCollection<IOptionsPage> CreateOptionsPageCollection()
    {
      var result = new ObservableCollection<IOptionsPage>();

      // Passes this container into the hierarchy, and the resulting group becomes the single root
      // page.
      var actionGroup = (ActionGroupViewModel.CreateActionViewModelHierarchy(_actionGroup, null, IntegrationViewModel, this) as ActionGroupViewModel);
      result.Add(actionGroup);

      return result;
    }
  }
}
