/*
 * Holds two folder paths as plain settable strings; nothing in this class checks, creates or uses
 * them.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
  using Seagull.Data.FileAccess;
  using Seagull.IntegrationUI.Builder.Main.Models.Core;
  using Seagull.IntegrationUI.Builder.Main.ViewModels.Interfaces;

  internal class FileTriggerTargetSet 
  {
    public string MoveFolder { get; set; }

    public string FailureFolder { get; set; }
  }
}
