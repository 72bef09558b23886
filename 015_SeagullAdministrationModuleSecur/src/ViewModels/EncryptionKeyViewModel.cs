using Caliburn.Micro;
using Seagull.Security;

namespace Seagull.Administration.Module.Security.ViewModels
{
    /// <summary>
    /// A document encryption key of the security settings, as the encryption page lists it.
    /// </summary>
    public class EncryptionKeyViewModel : PropertyChangedBase
    {
        public EncryptionKeyViewModel(EncryptionKeyElement keyElement)
        {
            KeyElement = keyElement;
        }

        public EncryptionKeyElement KeyElement { get; private set; }
    }
}
