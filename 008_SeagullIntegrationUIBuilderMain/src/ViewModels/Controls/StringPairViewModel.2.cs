/*
 * View model that builds an observable collection of T pairs from a string dictionary at
 * construction and exposes it for binding.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class StringPairViewModel<T> : PropertyChangedBase
        where T: ObservableStringPair
    {
        public StringPairViewModel(Dictionary<string, string> stringPairSource)
        {
            _stringPairCollection = new ObservableStringPairCollection<T>(stringPairSource);
        }

        public ObservableStringPairCollection<T> StringPairCollection 
        {
            get { return _stringPairCollection; }
            set
            {
                // Assigning the same instance is skipped, so change notification fires only when
                // the collection reference changes.
                if (_stringPairCollection == value)
                    return;
                _stringPairCollection = value;
                NotifyOfPropertyChange(() => StringPairCollection);
            }
        }

        private ObservableStringPairCollection<T> _stringPairCollection;
    }
}
