/*
 * Five email-trigger test states, numbered implicitly from 0 with Testing first.
 */
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration
{
    public enum TestingStatus { 
        Testing,
        Succeeded,
        Failed,
        Canceling,
        Canceled
    }
}
