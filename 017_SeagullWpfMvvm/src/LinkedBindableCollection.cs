using System;
using System.Collections.Specialized;
using Caliburn.Micro;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// A collection of view models kept in step with a collection of models: one view model per
    /// model, at the same index, created by the factory given. The indexers map a model to its view
    /// model and back.
    /// </summary>
    /// <typeparam name="TViewModel">The view model type.</typeparam>
    /// <typeparam name="TModel">The model type.</typeparam>
    public class LinkedBindableCollection<TViewModel, TModel> : BindableCollection<TViewModel>
    {
        private readonly Func<TModel, TViewModel> _createViewModel;
        private BindableCollection<TModel> _source;

        public LinkedBindableCollection(BindableCollection<TModel> source, Func<TModel, TViewModel> createViewModel)
        {
            _createViewModel = createViewModel;
            Source = source;
        }

        /// <summary>
        /// Gets or sets the models; setting another collection builds the view models anew.
        /// </summary>
        public BindableCollection<TModel> Source
        {
            get { return _source; }
            set
            {
                if (_source != null)
                {
                    _source.CollectionChanged -= Source_CollectionChanged;
                }

                _source = value;

                if (_source != null)
                {
                    _source.CollectionChanged += Source_CollectionChanged;
                }

                Rebuild();
            }
        }

        /// <summary>
        /// Gets the view model of a model of <see cref="Source"/>; default when it holds no such model.
        /// </summary>
        public TViewModel this[TModel model]
        {
            get
            {
                var index = _source == null ? -1 : _source.IndexOf(model);
                return index < 0 || index >= Count ? default(TViewModel) : this[index];
            }
        }

        /// <summary>
        /// Gets the model of a view model of this collection; default when it holds no such view model.
        /// </summary>
        public TModel this[TViewModel viewModel]
        {
            get
            {
                var index = IndexOf(viewModel);
                return index < 0 || _source == null || index >= _source.Count ? default(TModel) : _source[index];
            }
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (var i = 0; i < e.NewItems.Count; i++)
                    {
                        Insert(e.NewStartingIndex + i, _createViewModel((TModel)e.NewItems[i]));
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    for (var i = 0; i < e.OldItems.Count; i++)
                    {
                        RemoveAt(e.OldStartingIndex);
                    }
                    break;

                default:
                    Rebuild();
                    break;
            }
        }

        private void Rebuild()
        {
            Clear();
            if (_source != null)
            {
                foreach (var model in _source)
                {
                    Add(_createViewModel(model));
                }
            }
        }
    }
}
