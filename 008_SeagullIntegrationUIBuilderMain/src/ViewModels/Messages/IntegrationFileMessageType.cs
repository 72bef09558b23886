/*
 * Ten integration file message kinds, numbered 0 to 9 in declaration order from StartNew.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    public enum IntegrationFileMessageType
    {
        StartNew,
        New,
        AfterOpen,
        Modified,
        BeforeSave,
        Save,
        SaveAs,
        AfterSave,
        AfterDeploy,
        Close
    }
}
