using System.Collections.Generic;
using Seagull.Framework.Utility;
using System;

namespace Seagull.BtSystem.Wizard.LogDb.Common
{
    /// <summary>
    /// Represents the details about the minimum requirements for a given SqlServer Version.
    /// Inherits fromProductVersionInfo in order to store version information about the SQL server itself.
    /// An instance of this can be created for every version supported by the installer, where
    /// these details can be used later by the installer to verify that the version of the SQL server
    /// that is currently installed supports everything that is required.
    /// </summary>
    public class SqlServerRequirements : ProductVersionInfo
    {
        public List<OSVersions> SupportedOses { get; set; }
        public DotNetVersions RequiredDotNetVersion { get; set; }
        /// <summary>
        /// Derived from the .NET version. Plain versions and Net45 give 0, the SP1 variants give 1,
        /// and any other value gives 2. For example, Net35SP1 gives 1.
        /// </summary>
        public int RequiredDotNetServicePack
        {
            get
            {
                switch (RequiredDotNetVersion)
                {
                    case DotNetVersions.Net40:
                    case DotNetVersions.Net35:
                    case DotNetVersions.Net30:
                    case DotNetVersions.Net20:
                    case DotNetVersions.Net11:
                    case DotNetVersions.Net10:
                    case DotNetVersions.Net45:
                        return 0;
                    case DotNetVersions.Net35SP1:
                    case DotNetVersions.Net30SP1:
                    case DotNetVersions.Net20SP1:
                        return 1;
                    default:
                        return 2;
                }    
            }
        }

        /// <summary>
        /// The SqlServerVersions value is passed to the base as an int, together with major, minor
        /// and service pack.
        /// </summary>
        public SqlServerRequirements(SqlServerVersions sqlServerVersion, int verMajor, int verMinor, int verServicePack, DotNetVersions requiredDotNet, List<OSVersions> supportedOses)
            : base((int)sqlServerVersion, verMajor, verMinor, verServicePack)
        {
            RequiredDotNetVersion = requiredDotNet;
            SupportedOses = supportedOses;
        }

        /// <summary>
        /// RequiredDotNetVersion keeps its default value and SupportedOses stays null.
        /// </summary>
        public SqlServerRequirements(int verMajor, int verMinor, string productName)
            : base(verMajor, verMinor, productName)
        {

        }

        public SqlServerRequirements()
            : base()
        {
        }
    }
}
