/*
 * Adds integration-wide settings to the general options page: startup type and two optional
 * limits, a maximum trigger count and a maximum failed trigger count. The model stores each limit
 * as a positive number when on and 0 when off. This view model keeps the last positive value in a
 * field, so the check box can turn a limit off and back on without losing the number. Every edit
 * goes through the undo/redo operation inherited from the base class.
 */
using System.Windows;
using Caliburn.Micro;
using BarTender.Services.Integrations;

using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    /// <summary>
    /// This class provides the UI Logic for the Integration general properties
    /// </summary>
    public class IntegrationGeneralOptionsViewModel : IntegrationActionGeneralOptionsViewModelBase, IOptionsPageViewModel
    {
        /// <summary>
        /// Same object the base class edits, held as Integration for the integration-only
        /// properties.
        /// </summary>
        private readonly Integration _integration;

        // Integration Global Count properties are not persisted in the integration model - they are merely
        // used to track the max trigger count values. The values for MaximumTriggerCount and MaximumFailedTriggerCount
        // are stored in the Integration model. 

        private int _maxTriggerCount;
        private int _maxFailedTriggerCount;

        public IntegrationGeneralOptionsViewModel(IntegrationViewModelBase integrationViewModelBase)
            : base(integrationViewModelBase.Integration)
        {
            // A hard cast, so a non-Integration object throws here rather than leaving the field
            // null.
            this._integration = (Integration)integrationViewModelBase.Integration;

            // Uses 3 when the model has no positive limit. For example, a stored 0 leaves the box
            // unchecked with 3 remembered, and checking it writes 3.
            this._maxTriggerCount = this._integration != null && this._integration.MaxTriggerCount > 0 
                                    ? this._integration.MaxTriggerCount 
                                    : 3;

            this._maxFailedTriggerCount = this._integration != null && this._integration.MaxFailedTriggerCount > 0
                                          ? this._integration.MaxFailedTriggerCount
                                          : 3;

            this.AssociatedIntegrationViewModelBase = integrationViewModelBase;
        }

        public IntegrationStartupType StartupType
        {
            get { return this._integration.StartupType; }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<IntegrationStartupType>(this.StartupType, value, t =>
                    {
                        this._integration.StartupType = t;
                        this.NotifyOfPropertyChange(() => this.StartupType);
                    });
            }            
        }

        public bool CanUseMaxTriggerCount
        {
            // Derived from the model value rather than a separate flag.
            get { return this._integration.MaxTriggerCount > 0; }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute(this.CanUseMaxTriggerCount, value, t =>
                    {
                        // Off writes 0 but leaves _maxTriggerCount untouched, so turning it on
                        // again restores the remembered value.
                        this._integration.MaxTriggerCount = t ? this._maxTriggerCount : 0;
                        this.NotifyOfPropertyChange(() => this.CanUseMaxTriggerCount);
                    });
            }
        }

        public int MaxTriggerCount
        {
            get { return this._maxTriggerCount; }
            set
            {
                // The field is passed as the old value. A value of 0 or less is ignored: nothing
                // is written and nothing is notified. A positive value is written to the model
                // even while the limit is off, which makes CanUseMaxTriggerCount read true.
                this.UndoRedoOperation.SubmitAndExecute(this._maxTriggerCount, value, t =>
                    {
                        if (t > 0)
                        {
                            this._integration.MaxTriggerCount = t;
                            this._maxTriggerCount = t;
                            this.NotifyOfPropertyChange(() => this.MaxTriggerCount);
                        }
                    });
            }
        }
        
        public bool CanUseMaxFailedTriggerCount
        {
            get { return this._integration.MaxFailedTriggerCount > 0; }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute(this.CanUseMaxFailedTriggerCount, value, t =>
                    {
                        // Same on/off rule as the trigger count, using the remembered
                        // failed-trigger value.
                        this._integration.MaxFailedTriggerCount = t ? this._maxFailedTriggerCount : 0;
                        this.NotifyOfPropertyChange(() => this.CanUseMaxFailedTriggerCount);
                    });
            }
        }

        public int MaxFailedTriggerCount
        {
            get { return this._maxFailedTriggerCount; }
            set
            {
                // Same as MaxTriggerCount: non-positive values are dropped, and positive ones go
                // to both the model and the remembered field.
                this.UndoRedoOperation.SubmitAndExecute(this._maxFailedTriggerCount, value, t =>
                    {
                        if (t > 0)
                        {
                            this._integration.MaxFailedTriggerCount = t;
                            this._maxFailedTriggerCount = t;
                            this.NotifyOfPropertyChange(() => this.MaxFailedTriggerCount);
                        }
                    });
            }
        }

        /// <summary>
        /// Set once in the constructor to the view model this page was created from.
        /// </summary>
        public IntegrationViewModelBase AssociatedIntegrationViewModelBase { get; private set; }

        /// <summary>
        /// Called when [view attaching].
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="context">The context.</param>
        public void OnViewAttaching(object view, object context)
        {
        }

        /// <summary>
        /// Called when [collection changed].
        /// </summary>
        public virtual void OnCollectionChanged()
        {
        }
    }
}
