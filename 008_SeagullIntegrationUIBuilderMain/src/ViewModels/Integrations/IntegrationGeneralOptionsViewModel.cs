using System;
using System.Linq.Expressions;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    /// <summary>
    /// An options page view model that edits general options for an integration.
    /// </summary>
    public class IntegrationGeneralOptionsViewModel : IntegrationActionGeneralOptionsViewModelBase, IOptionsPageViewModel
    {
        private Integration _integration;

        /// <summary>
        /// Initializes a new instance of <see cref="Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.IntegrationGeneralOptionsViewModel"/>
        /// </summary>
        /// <param name="integrationViewModelBase">The view model of the <see cref="Seagull.Integrations.Integration"/> to edit.</param>
        public IntegrationGeneralOptionsViewModel(IntegrationViewModelBase integrationViewModelBase) : base(integrationViewModelBase.Integration)
        {
            _integration = integrationViewModelBase.Integration;
            // When the integration has no positive limit, the cached counts start at 3. Ticking
            // the limit checkbox then writes a usable value rather than 0.
            _maxTriggerCount = _integration != null && _integration.MaxTriggerCount > 0 ? _integration.MaxTriggerCount : 3;
            _maxFailedTriggerCount = _integration != null && _integration.MaxFailedTriggerCount > 0 ? _integration.MaxFailedTriggerCount : 3;
            AssociatedIntegrationViewModelBase = integrationViewModelBase;
        }

        /// <summary>
        /// Gets or sets the startup type of the <see cref="Seagull.Integrations.Integration"/>.
        /// </summary>
        public IntegrationStartupType StartupType
        {
            get
            {
                return _integration.StartupType;
            }
            set
            {
                Action<IntegrationStartupType> setter = settingValue =>
                    {
                        _integration.StartupType = settingValue;
                        NotifyOfPropertyChange(() => StartupType);
                    };
                UndoRedoOperation.SubmitAndExecute(StartupType, value, setter);
            }
        }

        #region Run Limits

        /// <summary>
        /// Gets or sets a value that determines whether or not to limit the number of times that the <see cref="Seagull.Integrations.Integration"/> can run.<br />
        /// If the integration's maximum trigger count is 0, this value will be <c>false</c>.
        /// </summary>
        public bool CanUseMaxTriggerCount
        {
            get
            {
                // A stored count of 0 means the limit is off.
                return _integration.MaxTriggerCount > 0;
            }
            set
            {
                Action<bool> setter = settingValue =>
                    {
                        // Turning the limit off writes 0 but keeps the cached count, so turning it
                        // back on restores the last value.
                        _integration.MaxTriggerCount = settingValue ? _maxTriggerCount : 0;
                        NotifyOfPropertyChange(() => CanUseMaxTriggerCount);
                    };
                UndoRedoOperation.SubmitAndExecute(CanUseMaxTriggerCount, value, setter);
            }
        }
        /// <summary>
        /// Gets or sets the number of times that the <see cref="Seagull.Integrations.Integration"/> can run. Values below 1 are ignored.
        /// </summary>
        public int MaxTriggerCount
        {
            get
            {
                return _maxTriggerCount;
            }
            set
            {
                Action<int> setter = settingValue =>
                        {
                            // Values below 1 change neither the integration nor the cache, though
                            // the undo entry is still submitted.
                            if (settingValue > 0)
                            {
                                // Setting a count also writes it to the integration, which turns
                                // the limit on if it was off.
                                _integration.MaxTriggerCount = settingValue;
                                _maxTriggerCount = settingValue;
                                NotifyOfPropertyChange(() => MaxTriggerCount);
                            }
                        };
                // The old value is taken from the cache because the integration holds 0 while the
                // limit is off.
                UndoRedoOperation.SubmitAndExecute(_maxTriggerCount, value, setter);
            }
        }
        private int _maxTriggerCount;

        /// <summary>
        /// Gets or sets a value that determines whether or not to limit the number of times that the <see cref="Seagull.Integrations.Integration"/> can fail.<br />
        /// If the integration's maximum failed trigger count is 0, this value will be <c>false</c>.
        /// </summary>
        public bool CanUseMaxFailedTriggerCount
        {
            get
            {
                return _integration.MaxFailedTriggerCount > 0;
            }
            set
            {
                Action<bool> setter = settingValue =>
                    {
                        // Same pattern as the run limit: 0 turns it off, and the cached count is
                        // kept for re-enabling.
                        _integration.MaxFailedTriggerCount = settingValue ? _maxFailedTriggerCount : 0;
                        NotifyOfPropertyChange(() => CanUseMaxFailedTriggerCount);
                    };
                UndoRedoOperation.SubmitAndExecute(CanUseMaxFailedTriggerCount, value, setter);
            }
        }

        /// <summary>
        /// Gets or sets the number of times that the <see cref="Seagull.Integrations.Integration"/> can fail. Values below 1 are ignored.
        /// </summary>
        public int MaxFailedTriggerCount
        {
            get
            {
                return _maxFailedTriggerCount;
            }
            set
            {
                Action<int> setter = settingValue =>
                                    {
                                        if (settingValue > 0)
                                        {
                                            // As with MaxTriggerCount, this also turns the failure
                                            // limit on if it was off.
                                            _integration.MaxFailedTriggerCount = settingValue;
                                            _maxFailedTriggerCount = settingValue;
                                            NotifyOfPropertyChange(() => MaxFailedTriggerCount);
                                        }
                                    };
                // The old value comes from the cache for the same reason as MaxTriggerCount.
                UndoRedoOperation.SubmitAndExecute(_maxFailedTriggerCount, value, setter);
            }
        }
        private int _maxFailedTriggerCount;
        #endregion

        public IntegrationViewModelBase AssociatedIntegrationViewModelBase
        {
            get;
            private set;
        }

        public void OnViewAttaching(object view, object context)
        {
        }

        public virtual void OnCollectionChanged()
        {

        }
    }
}
