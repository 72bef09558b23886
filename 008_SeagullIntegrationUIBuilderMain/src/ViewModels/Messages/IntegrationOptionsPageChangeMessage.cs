/*
 * Carries the options page being switched to and the one being left. Both are fixed at
 * construction and exposed read-only, and either may be null because nothing here checks them.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    public class IntegrationOptionsPageChangeMessage
    {
        private IOptionsPage _newOptionsPage;
        private IOptionsPage _oldOptionsPage;

        #region constructors
        public IntegrationOptionsPageChangeMessage(IOptionsPage newOptionsPage, IOptionsPage oldOptionsPage)
        {
            _newOptionsPage = newOptionsPage;
            _oldOptionsPage = oldOptionsPage;
        }
        #endregion

        #region public properties
        public IOptionsPage NewOptionsPage
        {
            get
            {
                return _newOptionsPage;
            }
        }

        public IOptionsPage OldOptionsPage
        {
            get
            {
                return _oldOptionsPage;
            }
        }
        #endregion
    }
}
