/*
 * Serializable holder of a user's display name, SID and domain; the parameterless constructor
 * leaves every property null.
 */
using System;

namespace PrintStation.Support
{
    [Serializable]
    public class UserAccountInfo
    {
        #region Properties

        public string DisplayName
        { get; set; }

        public string SID
        { get; set; }

        public string Domain
        { get; set; }

        #endregion Properties

        public UserAccountInfo()
        { }
    }
}
