/*
 * Passes one newly inserted ObservableMailAttachmentSource to event handlers; the item is set once
 * in the constructor and then only exposed through the read-only NewItem.
 */
using System;
using Caliburn.Micro;
using Seagull.Framework;
using Seagull.Framework.ObjectModel;
using Seagull.Framework.Undo;
using Seagull.Framework.Undo.Data;
using BarTender.Services.Integrations.Integrations;
using IntegrationBuilderResources = Seagull.IntegrationUI.Builder.Main.Properties.Resources;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class MailAttachmentSourceInsertedEventArgs : EventArgs
    {
        /// <summary>
        /// No null check is made, so a null item is stored and NewItem returns null.
        /// </summary>
        private ObservableMailAttachmentSource _newItem;

        public MailAttachmentSourceInsertedEventArgs(ObservableMailAttachmentSource newItem)
        {
            _newItem = newItem;
        }

        public ObservableMailAttachmentSource NewItem
        {
            get { return _newItem; }
        }
    }
}
