/*
 * Immutable message carrying the options page being shown and the one it replaces. Either may be
 * null, since nothing here checks them.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    public class IntegrationOptionsPageChangeMessage
    {
        public IntegrationOptionsPageChangeMessage(IOptionsPage newOptionsPage, IOptionsPage oldOptionsPage)
        {
            _newOptionsPage = newOptionsPage;
            _oldOptionsPage = oldOptionsPage;
        }

        public IOptionsPage NewOptionsPage { get { return _newOptionsPage; } }
        public IOptionsPage OldOptionsPage { get { return _oldOptionsPage; } }

        private IOptionsPage _oldOptionsPage; 
        private IOptionsPage _newOptionsPage;
    }
}
