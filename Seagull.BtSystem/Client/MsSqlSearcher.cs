using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Net;
using Microsoft.Win32;
using Seagull.BtSystem.Support;

namespace Seagull.BtSystem.Client
{
	/// <summary>
	/// Finds SQL Server instances.
	/// </summary>
	public class MsSqlSearcher
	{
		private const string InstanceNamesKey = @"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL";
		private const string DefaultInstance = "MSSQLSERVER";

		/// <summary>
		/// Whether the server name ("computer" or "computer\instance") names this computer:
		/// ".", "(local)", "localhost", a loopback address or this computer's name.
		/// </summary>
		public static bool IsLocalServer(string serverName)
		{
			if (string.IsNullOrWhiteSpace(serverName))
				return false;
			string computer = serverName.Split('\\')[0].Trim();
			if (computer == "." || string.Equals(computer, "(local)", StringComparison.OrdinalIgnoreCase) || string.Equals(computer, "localhost", StringComparison.OrdinalIgnoreCase))
				return true;
			IPAddress address;
			if (IPAddress.TryParse(computer, out address))
				return IPAddress.IsLoopback(address);
			return Utils.CompareNetBiosName(computer, Utils.LocalMachineName);
		}

		/// <summary>
		/// The instances installed on this computer (from the registry) and those that answer the
		/// SQL Server browser broadcast on the network, as "computer" or "computer\instance".
		/// Sources that cannot be read add nothing; the network search takes several seconds.
		/// </summary>
		public List<string> FindInstances()
		{
			List<string> servers = new List<string>();
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InstanceNamesKey))
				{
					if (key != null)
					{
						foreach (string instance in key.GetValueNames())
							servers.Add(JoinName(Utils.LocalMachineName, instance));
					}
				}
			}
			catch (Exception)
			{
			}

			try
			{
				foreach (DataRow row in SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
				{
					string name = JoinName(Convert.ToString(row["ServerName"]), Convert.ToString(row["InstanceName"]));
					if (!servers.Contains(name))
						servers.Add(name);
				}
			}
			catch (Exception)
			{
			}
			return servers;
		}

		private static string JoinName(string computer, string instance)
		{
			if (string.IsNullOrEmpty(instance) || string.Equals(instance, DefaultInstance, StringComparison.OrdinalIgnoreCase))
				return computer;
			return computer + "\\" + instance;
		}
	}
}
