/*
 * Extends AccountCredential so callers can read the stored password as a plain string.
 */
using System;
using System.Security;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    public class AccountCredentialEx : AccountCredential 
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AccountCredentialEx() : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AccountCredentialEx(object model, String usernameProperty, String passwordProperty, String domainProperty = null) : base(model, usernameProperty, passwordProperty, domainProperty)
        {
        }

        /// <summary>
        /// Hides rather than overrides the base GetPassword, so it runs only through an
        /// AccountCredentialEx reference; it returns null when the base _password field is null.
        /// </summary>
        public new String GetPassword() 
        {
            return base._password?.Value;
        }
    }
}
