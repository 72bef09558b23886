/*
 * Extends AccountCredential with GetPassword, which returns the Value of the inherited _password
 * member, or null when that member is null.
 */
using Seagull.Framework.Encryption;
using Seagull.Framework.WPF.MVVM;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    public class AccountCredentialEx : AccountCredential
    {
        public AccountCredentialEx() : base() { }
        public AccountCredentialEx(object model, string usernameProperty, string passwordProperty, string domainProperty = null) : base(model, usernameProperty, passwordProperty, domainProperty) { }
        public string GetPassword()
        {
            return _password?.Value;
        }
    }
}
