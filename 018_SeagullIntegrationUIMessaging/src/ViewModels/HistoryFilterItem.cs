using System;

namespace Seagull.IntegrationUI.Messaging.ViewModels
{
    /// <summary>
    /// An integration whose stored messages the message history can be limited to.
    /// </summary>
    public class HistoryFilterItem
    {
        public string Name { get; set; }

        public Guid IntegrationGUID { get; set; }
    }
}
