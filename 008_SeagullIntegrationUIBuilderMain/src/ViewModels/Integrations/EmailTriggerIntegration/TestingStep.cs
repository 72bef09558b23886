/*
 * Test steps from None (0) through Result (4), numbered in declaration order.
 */
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration
{
    public enum TestingStep { 
        None = 0, 
        SendTestMessage, 
        ConnectPop3Server, 
        CheckSentMessage,
        Result
    }
}
