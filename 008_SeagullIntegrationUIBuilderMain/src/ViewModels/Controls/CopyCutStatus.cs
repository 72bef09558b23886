/*
 * Copy or cut state with explicit values; None is 0 and the default.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public enum CopyCutStatus { None = 0, Copy = 1, Cut = 2 }
}
