/*
 * Formats a file's creation time, last write time and size for display, and sets default user and
 * company names. The three file getters share a one-entry FileInfo cache keyed by path and
 * refreshed on each call; they return an empty string for an empty or missing path.
 * RetreiveUserInfoAsync must run before the default names hold values. It reads them from the
 * Office user-info registry key; only when that fails does it use the Windows user name and queue
 * an Active Directory lookup that may overwrite both names later.
 */
using System;
using System.IO;
using Seagull.Editors.Metadata.Properties;
using Microsoft.Win32;
using System.Threading;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

namespace Seagull.Editors.Metadata
{
    //=====================================================================
    public static class DocumentMetadataUtility
    {
        /// <summary>
        /// Both stay null until RetreiveUserInfoAsync runs; after that, the background directory
        /// lookup may replace them, so readers can see the fallback values first.
        /// </summary>
        public static string DefaultUserName = null;
        public static string DefaultCompanyName = null;

        /// <summary>
        /// The path of the cached FileInfo is compared exactly, so two spellings of the same path
        /// each create a new FileInfo.
        /// </summary>
        private static string _fileName = string.Empty;
        private static FileInfo _fileInfo = null;

        //=====================================================================
        public static string GetCreatedTime(string fileName)
        {
            if (InitializeFileInfo(fileName))
            {
                return FormatDateTime(_fileInfo.CreationTime);
            }
            return string.Empty;
        }

        //=====================================================================
        public static string GetLastModifiedTime(string fileName)
        {
            if (InitializeFileInfo(fileName))
            {
                return FormatDateTime(_fileInfo.LastWriteTime);
            }
            return string.Empty;
        }


        //=====================================================================
        public static string GetFileSize(string fileName)
        {
            if (InitializeFileInfo(fileName))
            {
                return FormatFileSize(_fileInfo.Length);
            }
            return string.Empty;
        }

        //=====================================================================
        public static string FormatDateTime(DateTime dt)
        {
            // local time
            DateTime dtLocal = dt.ToLocalTime();

            // check if date is today
            DateTime today = DateTime.Today;
            // A file written at 09:05 today gives TodayFormat filled with the short time, such as
            // "9:05 AM" in an en-US culture. A time from yesterday uses YesterdayFormat, and
            // anything older uses the full culture-dependent date and time.
            if (dtLocal.Date == today)
            {
                return string.Format(Resources.TodayFormat, dtLocal.ToShortTimeString());
            }

            // check if date is yesterday
            DateTime yesterday = DateTime.Today.Subtract(new TimeSpan(1, 0, 0, 0));
            if (dtLocal.Date == yesterday)
            {
                return string.Format(Resources.YesterdayFormat, dtLocal.ToShortTimeString());
            }
            return dtLocal.ToString();
        }

        //=====================================================================
        public static string FormatFileSize(long size)
        {
            // Integer division by 1000 truncates: 999 returns "999", 1000 and 1999 both pass 1 to
            // SizeFormat, and 2500 passes 2.
            if (size >= 1000)
            {
                return string.Format(Resources.SizeFormat, size / 1000);
            }
            return size.ToString();
        }

        //=====================================================================
        // peek at office registry
        public static void RetreiveUserInfoAsync()
        {
            try
            {
                // If the key is absent, OpenSubKey returns null and the next line throws; the
                // catch then lets control fall through to the fallback below.
                using (RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Common\UserInfo"))
                {
                    string value = rootKey.GetValue("UserName") as string;
                    DefaultUserName = !string.IsNullOrEmpty(value) ? value : "";
                    value = rootKey.GetValue("Company") as string;
                    DefaultCompanyName = !string.IsNullOrEmpty(value) ? value : "";
                    // Returning here skips both the fallback and the directory query, so a
                    // readable Office key is used even when its values are empty.
                    return;
                }
            }
            catch (Exception)
            {
            }

            DefaultUserName = Environment.UserName;
            DefaultCompanyName = "";

            // also ask AD in background - this might take a while
            ThreadPool.QueueUserWorkItem(RetrieveUserInfoFromAD);
        }

        //=====================================================================
        private static bool InitializeFileInfo(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            if (!File.Exists(fileName))
            {
                return false;
            }
            // The same name reuses the cached FileInfo, whose values are read on first access and
            // refreshed here.
            if (_fileName != fileName)
            {
                _fileName = fileName;
                _fileInfo = new FileInfo(fileName);
            }
            _fileInfo.Refresh();
            return true;
        }

        //=====================================================================
        private static void RetrieveUserInfoFromAD(object o)
        {
            try
            {
                // AD query
                using (PrincipalContext domainContext = new PrincipalContext(ContextType.Domain)) // get current domain Active Directory
                {
                    // This runs on a thread-pool thread. Any failure, such as no reachable domain,
                    // is swallowed, and the fallback values set earlier stay in place.
                    UserPrincipal user = UserPrincipal.Current;

                    DefaultUserName = user.DisplayName;

                    DirectoryEntry de = user.GetUnderlyingObject() as DirectoryEntry;
                    if (de.Properties.Contains("company"))
                    {
                        DefaultCompanyName = de.Properties["company"].Value.ToString();
                    }
                    else
                    {
                        DefaultCompanyName = user.DisplayName; // use name for company if no default company in AD
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
