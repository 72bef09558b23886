/*
 * Lists the integration kinds the new-integration wizard offers, each pairing a localized name and
 * description with the integration class it stands for. The static list is built once on first
 * access and then shared. GetIntegrationInfo maps an existing integration back to its entry by
 * exact runtime type.
 */
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using System;
using System.Collections.Generic;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard
{
    public class IntegrationInfo
    {
        /// <summary>
        /// Shared by all callers and null until IntegrationInfoList is first read.
        /// </summary>
        private static List<IntegrationInfo> _integrationInfoList;

        public IntegrationInfo()
        {
            // Entries start enabled, and the list initialisers set only name, description and
            // type, so all eight list entries are enabled when created.
            this.Enabled = true;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public Type Type { get; set; }
        public bool Enabled { get; set; }

        public static List<IntegrationInfo> IntegrationInfoList 
        {
            get
            {
                // Built on first read only. The resource strings are copied into the entries at
                // that moment and are not read again afterwards.
                if ( _integrationInfoList == null)
                {
                    _integrationInfoList = new List<IntegrationInfo>()
                    {
                        new IntegrationInfo()
                        { Name = Resources.NewIntegrationWizard_SelectIntegration_FileTriggerIntegration_Name,
                          Description = Resources.NewIntegrationWizard_SelectIntegration_FileTriggerIntegration_Description,
                          Type = typeof(global::BarTender.Services.Integrations.Integrations.FileTriggerIntegration)
                        },
                        new IntegrationInfo()
                        { Name = Resources.NewIntegrationWizard_SelectIntegration_WebRequestIntegration_Name,
                          Description = Resources.NewIntegrationWizard_SelectIntegration_WebRequestIntegration_Description,
                          Type = typeof(WebRequestIntegration)
                        },
                        new IntegrationInfo()
                        { Name = Resources.NewIntegrationWizard_SelectIntegration_DatabaseIntegration_Name,
                          Description = Resources.NewIntegrationWizard_SelectIntegration_DatabaseIntegration_Description,
                          Type = typeof(DatabaseIntegration)
                        },
                        new IntegrationInfo()
                        { Name = Resources.NewIntegrationWizard_SelectIntegration_EmailTriggerIntegration_Name,
                          Description = Resources.NewIntegrationWizard_SelectIntegration_EmailTriggerIntegration_Description,
                          Type = typeof(EmailTriggerIntegration)
                        },
                        new IntegrationInfo()
                        { Name = Resources.NewIntegrationWizard_SelectIntegration_SocketIntegration_Name,
                          Description = Resources.NewIntegrationWizard_SelectIntegration_SocketIntegration_Description,
                          Type = typeof(SocketIntegration)
                        },
                        new IntegrationInfo()
                        { Name = Resources.NewIntegrationWizard_SelectIntegration_SerialPortIntegration_Name,
                          Description = Resources.NewIntegrationWizard_SelectIntegration_SerialPortIntegration_Description,
                          Type = typeof(SerialPortIntegration)
                        },
                        new IntegrationInfo()
                        { Name = Resources.NewIntegrationWizard_SelectIntegration_MessageQueueIntegration_Name,
                          Description = Resources.NewIntegrationWizard_SelectIntegration_MessageQueueIntegration_Description,
                          Type = typeof(MessageQueueIntegration)
                        },
                        new IntegrationInfo()
                        { Name = Resources.NewIntegrationWizard_SelectIntegration_TimeScheduleIntegration_Name,
                          Description = Resources.NewIntegrationWizard_SelectIntegration_TimeScheduleIntegration_Description,
                          Type = typeof(ScheduledEventIntegration)
                        }
                    };
                }
                // The same list object is returned every time, so any change a caller makes to it
                // or to its entries, such as clearing Enabled, is seen by every later caller.
                return _integrationInfoList;
            }
        }

        public static IntegrationInfo GetIntegrationInfo(Integration integration)
        {
            // Compares exact runtime types, so an integration whose class is not itself listed (a
            // subclass, for instance) gets null. A null integration throws when GetType is called.
            return IntegrationInfoList.Find(info => info.Type == integration.GetType());
        }
    }
}
