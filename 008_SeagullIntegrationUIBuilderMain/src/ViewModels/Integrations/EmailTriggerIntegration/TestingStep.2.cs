/*
 * Lists the stages of an email trigger test, from none to the result.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration
{
    public enum TestingStep
    {
        None = 0,
        SendTestMessage = 1,
        ConnectPop3Server = 2,
        CheckSentMessage = 3,
        Result = 4,
    }
}
