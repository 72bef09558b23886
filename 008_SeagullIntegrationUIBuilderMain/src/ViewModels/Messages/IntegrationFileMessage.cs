/*
 * Plain data object pairing an IntegrationFileMessageType with a file name.
 */
using Caliburn.Micro;
using Seagull.Repository;
using Seagull.Wpf.Mvvm;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using DevExpress.Xpf.Core;
using Seagull.Wpf.Controls;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    public class IntegrationFileMessage
    {
        /// <summary>
        /// When no file name is given, FileName is an empty string rather than null.
        /// </summary>
        public IntegrationFileMessage(IntegrationFileMessageType type, string fileName = "")
        {
            MessageType = type;
            FileName = fileName;
        }

        public IntegrationFileMessageType MessageType { get; set; }
        public string FileName { get; set; }
    }
}
