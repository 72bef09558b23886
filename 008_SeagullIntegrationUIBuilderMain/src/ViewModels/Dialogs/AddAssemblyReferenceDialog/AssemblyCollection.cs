/*
 * Four assembly source choices, explicitly numbered 0 to 3.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.AddAssemblyReferenceDialog {
    public enum AssemblyCollection { DotNet = 0, COM = 1, Browse = 2, Recent = 3}
}
