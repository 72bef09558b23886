/*
 * Lists the kinds of data a variable holds, numbered from zero.
 */
namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    public enum VariableDataType
    {
        Text = 0,
        Binary = 1,
        FileStorageSite = 2
    }
}
