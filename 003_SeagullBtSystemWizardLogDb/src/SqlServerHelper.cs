/*
 * Static helpers for the log database wizard that query the host and SQL Server, and manage
 * ADO.NET connections. Setup code is expected to call PrepareConnection to get an open connection
 * and text command, run script blocks through ExecuteDBCommand, and end with CleanupConnection to
 * commit or roll back and dispose. Failures are logged and reported to ProgressReporter by
 * advancing progress one step with the message, rather than thrown. HidePassword masks the
 * password value in a connection string before it is shown or logged.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using System.Data.Common;
using Seagull.Framework.Utility;
using Seagull.BtSystem.UI;
using Seagull.BtSystem.Wizard.LogDb.Common;
using Seagull.BtSystem.BtStringResources;

namespace Seagull.BtSystem.Wizard.LogDb
{
	static class SqlServerHelper
	{
        const string cnsGetDbVersion01 = "[{0}].[dbo].[sp_GetDBVersion]";
        const string cnsGetDbVersion02 = "[{0}].[dbo].[SpGetDBVersion]";

		public static bool IsOSCompatible(out string minOS)
		{
			minOS = BtStrings.IDS_WINVISTA;
			// Always writes the resource string to minOS and succeeds only on an OS whose major
			// version is 6 or higher.
			return (Environment.OSVersion.Version.Major >= 6);
		}

		public static bool IsExpressInstalled(string instancename, int sqlMajorVersion)
		{
			string instanceName;
			int dollarIndex;
			bool isExpress = false;
			
			string wmiNameSpace = String.Empty;

			// Versions below the configured threshold use the unversioned WMI namespace, and later
			// ones append the major version. For example, 11 gives ComputerManagement11 when 11 is
			// not below the threshold.
			if ( sqlMajorVersion < WizardConfiguration.SQLServer2008Version)
			{
				wmiNameSpace = "root\\Microsoft\\SqlServer\\ComputerManagement";
			}
			else
			{
				wmiNameSpace = String.Format ("root\\Microsoft\\SqlServer\\ComputerManagement{0}", sqlMajorVersion);
			}
			
			try
			{
			    string wmiQuery = string.Format("SELECT * FROM {0} WHERE SQLServiceType = 1 AND PropertyName = 'SKUNAME'",
                                                    "SqlServiceAdvancedProperty");

				using (ManagementObjectSearcher managementObjectSearcher =
					new ManagementObjectSearcher(wmiNameSpace, wmiQuery))
				{
					// An empty result set means no matching SQL services, so it returns false; the
					// second Get() call runs the query again to enumerate it.
					if (managementObjectSearcher.Get().Count == 0)
						return false;

					foreach (ManagementObject result in managementObjectSearcher.Get())
					{
						instanceName = result["ServiceName"].ToString().ToLowerInvariant();
						dollarIndex = instanceName.IndexOf('$');
						if (dollarIndex > -1)
						{
							// Named instances report their service name as prefix$instance, so
							// only the part after '$' is compared. For example, MSSQL$SQLEXPRESS
							// becomes sqlexpress.
							instanceName = instanceName.Substring(dollarIndex + 1);
						}

						if (StringUtility.EqualInvariantCultureIgnoreCase(instanceName, instancename))
						{
							switch (result["PropertyName"].ToString())
							{
								case "SKUNAME":
									// If several rows match the instance, the last one decides the
									// result.
									isExpress = result["PropertyStrValue"].ToString().Contains("Express Edition");
									break;
							}
						}
					}
				}
			}
			catch (System.Security.SecurityException ex)
			{
			    // WMI access or query failures are logged, and the method then returns whatever it
			    // found so far, false if nothing matched yet.
			    Logger.Instance.Error(SeagullMessage.MsgNum.WmiSecurityError, ex.Message);
			}
			catch (ManagementException mex)
			{
			    Logger.Instance.Error(SeagullMessage.MsgNum.WmiQueryError, mex.Message);
			}

			return isExpress;
		}

		#region Instance functions
		/// <summary>
		/// Get local instance data path
		/// </summary>
		public static string GetLocalInstanceDataPath(string instancename)
		{
			string strDataPath = string.Empty;
			string[] instanceNames;
			RegistryKey softwareKeyLM = null;
			RegistryKey instanceKey = null;
			RegistryKey setupKey = null;

			try
			{
				softwareKeyLM = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Microsoft SQL Server\\", false);

				if (softwareKeyLM == null)
					throw new ArgumentException(BtStrings.IDS_NOSQLSERVERREGISTRY);

				instanceNames = softwareKeyLM.GetSubKeyNames();

				if (instanceNames.Length == 0)
					return strDataPath;

				foreach (string sKeyName in instanceNames)
				{
					// Only subkeys named MSSQL.* are examined. The instance name is read from each
					// subkey's default value, and the data root comes from its Setup subkey.
					if (sKeyName.StartsWith("MSSQL."))
					{
						try
						{
							instanceKey = softwareKeyLM.OpenSubKey(sKeyName.ToString(), false);
							setupKey = softwareKeyLM.OpenSubKey(sKeyName.ToString() + "\\Setup\\", false);

							if (StringUtility.EqualInvariantCultureIgnoreCase((string)instanceKey.GetValue(string.Empty), instancename))
							{
								strDataPath = (string)setupKey.GetValue("SQLDataRoot");
								break;
							}
						}
						catch
						{
						}
						setupKey.Close();
						instanceKey.Close();
					}
				}

				// Both references are cleared after the loop, so the closing code below acts only
				// on keys that are still open when an exception leaves the outer try.
				setupKey = null;
				instanceKey = null;
				softwareKeyLM.Close();
				softwareKeyLM = null;
			}
			catch
			{
			}

			if (setupKey != null)
				setupKey.Close();
			if (instanceKey != null)
				instanceKey.Close();
			if (softwareKeyLM != null)
				softwareKeyLM.Close();

			return strDataPath;
		}
		#endregion

		#region DB connection setup methods
		/// <summary>
		/// Open a connection, if needed, else return an existing connection
		/// </summary>
		/// <param name="sConnection">The ADO.NET connection string</param>
		/// <param name="bTransactional">Create a transaction</param>
		/// <returns>An active DBConnection instance, or null</returns>
		public static DbConnection PrepareConnection(string sConnection, bool bTransactional, out DbCommand command)
		{
			ProgressReporter pr = ProgressReporter.Instance;
			DbConnection dbConn = null;
			bool bSuccess = false;
			command = null;

			// A null or empty connection string returns null without logging or reporting
			// progress.
			if (string.IsNullOrEmpty(sConnection))
			{
				return dbConn;
			}

			try
			{
				// The connection comes from the registered SqlClient provider factory, and the
				// command is created before the connection is opened, so the cleanup below has it
				// even if Open fails.
				DbProviderFactory factory = DbProviderFactories.GetFactory("System.Data.SqlClient");
				dbConn = factory.CreateConnection();
				dbConn.ConnectionString = sConnection;
				command = dbConn.CreateCommand();
				command.CommandType = System.Data.CommandType.Text;
				dbConn.Open();

				if (bTransactional)
				{
					command.Transaction = dbConn.BeginTransaction();
				}
				else
				{
					command.Transaction = null;
				}
				bSuccess = true;
			}
			catch (Exception e)
			{
				string fullMessage = string.Format(BtStrings.IDS_ERROR_MESSAGE, e.Message);
				Logger.Instance.Error(fullMessage);
				pr.IncreaseProgressBy(1, fullMessage);
			}
			finally
			{
				if (!bSuccess)
				{
					// On any failure the partial connection is disposed, and the caller receives
					// null for both the connection and the command.
					CleanupConnection(dbConn, command, false);
					// Disposed by the cleanup, so the caller gets null as documented.
					dbConn = null;
					command = null;
				}
			}

			return dbConn;
		}

		/// <summary>
		/// Cleanup an existing connection and command, and optionally commit or rollback a
		/// transactional connection.
		/// </summary>
		/// <param name="connection">An instance ADO.NET DbConnection</param>
		/// <param name="command">An ADO.NET DbCommand that will be automatically disposed</param>
		/// <param name="bCommit">True to commit, false to rollback, ignored for a non-transactional connection</param>
		/// <returns>True, if successful</returns>
		public static bool CleanupConnection(DbConnection connection, DbCommand command, bool bCommit)
		{
			// Only a null connection returns false. Commit, rollback or close errors are logged
			// and reported, but the method still returns true.
			if (connection == null) return false;

			ProgressReporter pr = ProgressReporter.Instance;
			try
			{
				// The commit or rollback happens before the close, and only when the command holds
				// a transaction, which is when the connection was prepared as transactional.
				if (command != null && command.Transaction != null)
				{
					if (bCommit)
					{
						command.Transaction.Commit();
					}
					else
					{
						command.Transaction.Rollback();
					}
				}
				connection.Close();
			}
			catch (Exception e)
			{
				string fullMessage = string.Format(BtStrings.IDS_ERROR_MESSAGE, e.Message);
				Logger.Instance.Error(fullMessage);
				pr.IncreaseProgressBy(1, fullMessage);
			}
			finally
			{
				if (command != null)
				{
					if (command.Transaction != null)
					{
						command.Transaction.Dispose();
					}
					command.Dispose();
				}
				// The finally block disposes the transaction, the command and the connection even
				// when ending the transaction fails.
				connection.Dispose();
			}

			return true;
		}

		/// <summary>
		/// Execute a DB command
		/// </summary>
		/// <param name="command">An ADO.NET DbCommand</param>
		/// <param name="iBlockStart">SQL Script block start line</param>
		/// <param name="iBlockEnd">SQL Script block end line</param>
		/// <returns></returns>
		public static bool ExecuteDBCommand(DbCommand command, int iBlockStart, int iBlockEnd)
		{
			ProgressReporter pr = ProgressReporter.Instance;
			bool bSuccess = false;
			string errorMessage = string.Empty;

			try
			{
				if (!pr.SilentMode)
				{
					// Unless progress is silent, the full script block and its line range are
					// logged before execution.
					Logger.Instance.Info(string.Format(BtStrings.IDS_EXECUTESQLSCRIPT + BtStrings.IDS_LINEBLOCK + "\r\n" + command.CommandText, iBlockStart, iBlockEnd));
				}

				command.ExecuteNonQuery();

				bSuccess = true;
			}
			catch (ArgumentException e)
			{
				errorMessage = BtStrings.IDS_DBCMDERR;
				Logger.Instance.Error(errorMessage, e.Message);
				pr.IncreaseProgressBy(1, errorMessage);
			}
			catch (DbException e)
			{
				// A DbException whose code is the HRESULT E_FAIL is not logged or reported, but
				// the method still returns false. Exception types not caught here reach the
				// caller.
				if(e.ErrorCode != E_FAIL)
				{
					errorMessage = string.Format(BtStrings.IDS_DBCMDERR + " " + BtStrings.IDS_LINEBLOCK, iBlockStart, iBlockEnd);
					Logger.Instance.Error(errorMessage, e.Message);
					pr.IncreaseProgressBy(1, errorMessage + e.Message);
				}
			}
			catch (InvalidOperationException e)
			{
				errorMessage = BtStrings.IDS_DBCMDERR + " " + e.Message;
				Logger.Instance.Error(BtStrings.IDS_DBCMDERR, e.Message);
				pr.IncreaseProgressBy(1, errorMessage);
			}

			return bSuccess;
		}
		#endregion

		#region Connection manipulation methods
		internal static string HidePassword(DbConnectionStringBuilder conn)
		{
			return HidePassword(conn.ConnectionString);
		}

		internal static string HidePassword(string sConnection)
		{
			StringBuilder sb = new StringBuilder(sConnection);
			// The key is matched case-insensitively anywhere in the string. Without a match, the
			// input is returned unchanged.
			int iIndex = sConnection.IndexOf(WizardConfiguration.PASSWORD, StringComparison.OrdinalIgnoreCase);
			if (iIndex == -1)
				return sConnection;
			
			// Password should be last but does not necessarily have ';' after it
			iIndex += WizardConfiguration.PASSWORD.Length;

			for (; iIndex < sb.Length && char.IsWhiteSpace(sb[iIndex]); iIndex++) { }
			// After the key and any whitespace, one more character is stepped over before masking
			// starts.
			iIndex++;
			// Masking stops at the first whitespace or ';' character, or at the end of the
			// string.
			for (; iIndex < sb.Length && !(char.IsWhiteSpace(sb[iIndex]) || sb[iIndex] == ';'); iIndex++)
			{
				// Each value character becomes '*', so the length is kept. For example, a value
				// abc followed by ';' becomes ***;.
				sb[iIndex] = '*';
			}

			return sb.ToString();
		}
		#endregion

		private static int E_FAIL = unchecked((int)0x80004005);
	}
}
