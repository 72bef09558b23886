/*
 * Four attachment source kinds numbered implicitly from 0, so EmbeddedTemplate is 0 and the
 * default.
 */
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// Source of attachment
    /// </summary>
    public enum MailAttachmentSourceType {
        EmbeddedTemplate = 0,
        
        Variable,

        ExternalFile,

        Folder
    };
}
