/*
 * Offers a language list, a Windows-default entry followed by the languages installed for
 * AdminConsole.resources.dll. It preselects the entry matching the stored service culture and
 * writes the choice back on Save. A selection made after initialization sets HasDataChanged, whose
 * change notification the main page relays.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using Seagull.Framework.Utility;
using LanguageSelection = Seagull.Framework.Utility.CultureSupport.LanguageSelection;
using Seagull.Administration.Module.WindowsServices.Properties;

namespace Seagull.Administration.Module.WindowsServices.ViewModels
{
#pragma warning disable 659
    public class RegionalSettingsViewModel : Screen
    {
        LanguageSelection _selectedLanguage;
        bool _hasDataChanged;
        List<LanguageSelection> _languages = new List<LanguageSelection>();

        public BindableCollection<LanguageSelection> Languages
        {
            // Each read returns a new collection copied from the list, so changes made to it never
            // reach _languages.
            get { return new BindableCollection<LanguageSelection>(_languages); }
        }

        public LanguageSelection SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                if (_selectedLanguage == value)
                {
                    return;
                }

                _selectedLanguage = value;

                // Caliburn sets IsInitialized on first activation, so the selections made in the
                // constructor do not count as edits.
                if (IsInitialized)
                {
                    HasDataChanged = true;
                }
            }
        }

        public bool HasDataChanged
        {
            get { return _hasDataChanged; }
            set
            {
                _hasDataChanged = value;
                NotifyOfPropertyChange(() => HasDataChanged);
            }
        }

        public RegionalSettingsViewModel()
        {
            var windowsDefault = string.Format(Resources.Language_WindowsDefault, CultureSupport.GetTranslatedWindowsDefaultLanguage());
            _languages.Add(new LanguageSelection(windowsDefault, ""));
            _languages.AddRange(CultureSupport.GetInstallLanguagesForResourceFile("AdminConsole.resources.dll"));

            // Defaults to the Windows-default entry; the loop replaces it only when an entry's
            // CultureSelector equals the stored culture name, stopping at the first match.
            SelectedLanguage = _languages[0];
            var cultureName = CultureSupport.GetServiceCultureNameRegistryValue;
            foreach (var language in _languages)
            {
                if (language.CultureSelector == cultureName)
                {
                    SelectedLanguage = language;
                    break;
                }
            }
        }

        public void Save()
        {
            CultureSupport.SetServiceCultureRegistryValue(SelectedLanguage);
            // Clearing the flag raises a notification that makes MainViewModel clear its own
            // HasDataChanged too.
            HasDataChanged = false;
        }
    }
#pragma warning restore 659
}
