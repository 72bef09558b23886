/*
 * Wizard page that lists the integration kinds a user can create and turns the chosen entry into
 * an Integration object. Selecting an entry raises change notifications for CanNext and CanFinish;
 * finishing is possible once the selection carries a Type, and Next is never offered, so this page
 * ends the wizard. GetResultingIntegration returns an instance kept in _integrations for the
 * selected type when one is there, or else builds a new one by reflection. A double-click calls
 * the FinishEventTrigger callback supplied from outside when finishing is allowed.
 */
using System;
using System.Collections.Generic;
using Seagull.IntegrationUI.Builder.Main.Properties;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard
{
    public class SelectIntegrationViewModel : WizardPageBase
    {
        private List<IntegrationInfo> _integrationInfoList;

        private IntegrationInfo _selectedIntegrationInfo;

        /// <summary>
        /// Overrides the base rule, which would build an integration just to test it for null, with
        /// a check of the selection alone.
        /// </summary>
        public override bool CanFinish
        {
            get { return (null != SelectedIntegrationInfo && SelectedIntegrationInfo.Type != null); }
        }

        public override Integration GetResultingIntegration()
        {
            if (null != SelectedIntegrationInfo && SelectedIntegrationInfo.Type != null)
            {
                // Without a dictionary entry each call creates a separate new instance, so two
                // calls return two different objects.
                return _integrations.ContainsKey(SelectedIntegrationInfo.Type) ? _integrations[SelectedIntegrationInfo.Type] : CreateIntegration(SelectedIntegrationInfo);
            }

            return null;
        }

        public override bool CanNext
        {
            // Always false, and GetNextWizardPage returns null, so this page has no successor.
            get { return false; }

        }

        public override WizardPageBase GetNextWizardPage()
        {
            return null;
        }

        public List<IntegrationInfo> IntegrationInfoList
        {
            get
            {
                // Built on first read and then reused, so every later read returns the same list
                // object.
                if (null == _integrationInfoList)
                {
                    _integrationInfoList = new List<IntegrationInfo>
                    {
                        new IntegrationInfo
                        {
                            // Each entry pairs localized resource strings with the concrete
                            // integration type that CreateIntegration instantiates; Enabled stays
                            // at its default of true for all eight.
                            Name = Resources.NewIntegrationWizard_SelectIntegration_FileTriggerIntegration_Name,
                            Description = Resources.NewIntegrationWizard_SelectIntegration_FileTriggerIntegration_Description,
                            Type = typeof(global::BarTender.Services.Integrations.Integrations.FileTriggerIntegration)
                        },
                        new IntegrationInfo
                        {
                            Name = Resources.NewIntegrationWizard_SelectIntegration_WebRequestIntegration_Name,
                            Description = Resources.NewIntegrationWizard_SelectIntegration_WebRequestIntegration_Description,
                            Type = typeof(WebRequestIntegration)
                        },
                        new IntegrationInfo
                        {
                            Name = Resources.NewIntegrationWizard_SelectIntegration_DatabaseIntegration_Name,
                            Description = Resources.NewIntegrationWizard_SelectIntegration_DatabaseIntegration_Description,
                            Type = typeof(DatabaseIntegration)
                        },
                        new IntegrationInfo
                        {
                            Name =
                                Resources.
                                    NewIntegrationWizard_SelectIntegration_EmailTriggerIntegration_Name,
                            Description =
                                Resources.
                                    NewIntegrationWizard_SelectIntegration_EmailTriggerIntegration_Description,
                            Type = typeof(EmailTriggerIntegration)
                        },
                        new IntegrationInfo
                        {
                            Name = Resources.NewIntegrationWizard_SelectIntegration_SocketIntegration_Name,
                            Description = Resources.NewIntegrationWizard_SelectIntegration_SocketIntegration_Description,
                            Type = typeof(SocketIntegration)
                        },
                       
                        new IntegrationInfo
                        {
                            Name = Resources.NewIntegrationWizard_SelectIntegration_SerialPortIntegration_Name,
                            Description = Resources.NewIntegrationWizard_SelectIntegration_SerialPortIntegration_Description,
                            Type = typeof(SerialPortIntegration)
                        },
                        new IntegrationInfo
                        {
                            Name =
                                Resources.
                                    NewIntegrationWizard_SelectIntegration_MessageQueueIntegration_Name,
                            Description =
                                Resources.
                                    NewIntegrationWizard_SelectIntegration_MessageQueueIntegration_Description,
                            Type = typeof(MessageQueueIntegration)
                        },
                        new IntegrationInfo
                        {
                            Name =
                            Resources.NewIntegrationWizard_SelectIntegration_TimeScheduleIntegration_Name,
                            Description = Resources.NewIntegrationWizard_SelectIntegration_TimeScheduleIntegration_Description,
                            Type = typeof(ScheduledEventIntegration)
                        }
                    };
                }
                return _integrationInfoList;
            }
        }

        public IntegrationInfo SelectedIntegrationInfo
        {
            get { return _selectedIntegrationInfo; }
            set
            {
                _selectedIntegrationInfo = value;
                // CanFinish is computed from the selection; CanNext is raised as well, so bound
                // views re-read both after every change.
                NotifyOfPropertyChange(() => SelectedIntegrationInfo);
                NotifyOfPropertyChange(() => CanNext);
                NotifyOfPropertyChange(() => CanFinish);
            }
        }

        public void OnMouseDoubleClick()
        {
            // Does nothing when no callback was assigned or when the selection has no Type.
            if (null != FinishEventTrigger && CanFinish)
            {
                FinishEventTrigger.Invoke();
            }
        }

        /// <summary>
        /// Describes one list entry; the constructor sets Enabled to true, so entries are enabled
        /// unless set otherwise.
        /// </summary>
        public class IntegrationInfo
        {
            public IntegrationInfo()
            {
                Enabled = true;
            }

            public string Name { get; set; }

            public string Description { get; set; }

            public Type Type { get; set; }

            public bool Enabled { get; set; }
        }

        /// <summary>
        /// Callback that OnMouseDoubleClick invokes to finish the wizard; while null, a
        /// double-click does nothing.
        /// </summary>
        public Action FinishEventTrigger { get; set; }

        private Integration CreateIntegration(IntegrationInfo integrationInfo)
        {
            // Needs a public parameterless constructor on the type; if the created object is not
            // an Integration, the as-cast yields null.
            return Activator.CreateInstance(integrationInfo.Type) as Integration;
        }

        /// <summary>
        /// Consulted by GetResultingIntegration per type before it falls back to creating a new
        /// integration.
        /// </summary>
        private Dictionary<Type, Integration> _integrations = new Dictionary<Type, Integration>();
    }
}
