/*
 * Exposes an observable collection of string pairs built from a dictionary. Notification is raised
 * only when the collection is replaced by a different instance.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using Seagull.HelperObjects.Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs;
using BarTender.Services.Integrations.Actions;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class StringPairViewModel<T> : PropertyChangedBase where T : ObservableStringPair
    {
        private ObservableStringPairCollection<T> _stringPairCollection;

        public StringPairViewModel(Dictionary<string, string> stringPairSource)
        {
            _stringPairCollection = new ObservableStringPairCollection<T>(stringPairSource);
        }

        public ObservableStringPairCollection<T> StringPairCollection
        {
            get { return _stringPairCollection; }
            set
            {
                // Assigning the same instance returns early, so no notification is raised.
                if (_stringPairCollection == value)
                    return;

                _stringPairCollection = value;
                NotifyOfPropertyChange(() => StringPairCollection);
            }
        }
    }
}
