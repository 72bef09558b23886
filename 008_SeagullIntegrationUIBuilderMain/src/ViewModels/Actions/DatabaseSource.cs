/*
 * Five data source kinds, numbered 0 to 4, with IntegrationEventData first.
 */
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public enum DatabaseSource { IntegrationEventData = 0, CurrentRecord, Variable, TextFile, SAPIDocFile}
   }
