/*
 * Installer, flagged for discovery by the .NET install tools, that registers the service to start
 * automatically under LocalSystem, or under the account given in the username and password
 * parameters. Before install, it normalises the user name, ensures a local group exists, grants
 * that group logon and token rights through LSA and adds the user to it. After install, it
 * registers a DCOM application and sets delayed auto-start and restart-on-failure actions through
 * the Service Control Manager. After uninstall, it removes the rights and the group and
 * unregisters the DCOM application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.DirectoryServices;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using Seagull.BtSystem.BtStringResources;
using Seagull.Framework.OS;
using Seagull.Interop;
using Microsoft.Win32;
using System.Reflection;

namespace Seagull.BtSystem
{
	[System.ComponentModel.RunInstallerAttribute(true)]
	public class ServiceInstaller : System.Configuration.Install.Installer
	{
		private const string cnServiceName = "BarTender System Service";
        private const string guid = "{BF454E5D-AAE9-4639-9458-D0D4833CA650}";

        private const string SeagullGroupName = "BarTender Users";
		private const string SeagullGroupDescription = "BarTender Users";

		/// <summary>
		/// Keys read from Context.Parameters, filled from /username= and /password= in the
		/// arguments that InstallMainService passes in.
		/// </summary>
		private const string cnPassword = "password";
		private const string cnUserName = "username";

		//condition code for primary group member
		private const int ERROR_MEMBER_IN_ALIAS = unchecked((int)0x80070562);
		//condition code for duplicated group
		private const int ERROR_ALIAS_EXISTS = unchecked((int)0x80070563);
		//condition code for group not found
		private const int ERROR_GROUP_NOT_FOUND = unchecked((int)0x800708AC);

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ServiceProcessInstaller DataServiceProcessInstaller;
		private System.ServiceProcess.ServiceInstaller DataServiceSpecificInstaller;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.DataServiceProcessInstaller = new ServiceProcessInstaller();
			this.DataServiceSpecificInstaller = new System.ServiceProcess.ServiceInstaller();
			// 
			// DataServiceProcessInstaller
			// 

			this.DataServiceProcessInstaller.Account = ServiceAccount.LocalSystem;
			this.DataServiceProcessInstaller.Password = null;
			this.DataServiceProcessInstaller.Username = null;
			this.DataServiceProcessInstaller.AfterInstall += new InstallEventHandler(this.DataServiceProcessInstaller_AfterInstall);
			this.DataServiceProcessInstaller.BeforeInstall += new InstallEventHandler(this.DataServiceProcessInstaller_BeforeInstall);
			// 
			// DataServiceInstaller
			// 
			this.DataServiceSpecificInstaller.ServiceName = cnServiceName;
			this.DataServiceSpecificInstaller.Description = BtStrings.IDS_DATASERVICE_DESCRIPTION;
			this.DataServiceSpecificInstaller.StartType = ServiceStartMode.Automatic;
			this.DataServiceSpecificInstaller.AfterInstall += new InstallEventHandler(this.DataServiceInstaller_AfterInstall);
			this.DataServiceSpecificInstaller.AfterUninstall += new InstallEventHandler(this.DataServiceInstaller_AfterUninstall);
			// 
			// ProjectInstaller
			// 
			this.Installers.AddRange(new System.Configuration.Install.Installer[] {
																					  this.DataServiceProcessInstaller,
																					  this.DataServiceSpecificInstaller});
		}

		#endregion

		public ServiceInstaller()
		{
			InitializeComponent();
		}

		private void DataServiceProcessInstaller_BeforeInstall(object sender, InstallEventArgs e)
		{
			// With no username parameter, the name stays null: normalisation is skipped,
			// AddGroupAndUser only sets up the group, and the account stays LocalSystem.
			string userName = Context.Parameters[cnUserName];
			if (userName != null)
			{
				//We need to replace any \ with / so that File Repository urls work with the .NET encode url function.
				userName = Context.Parameters[cnUserName].Replace('\\', '/');

				//SIDs are case sensitive.
				using (var obj = new System.Management.ManagementObject("Win32_ComputerSystem.Name='" + System.Environment.MachineName + "'"))
				{
					string defaultDomain = (string)obj["domain"];
					bool isDomainMember = (bool)obj["PartOfDomain"];
					// Strips everything up to the first slash when the name starts with "./", or
					// with the machine's domain value on a computer outside a domain; "./svc"
					// becomes "svc". Because && binds tighter than ||, the "./" case applies even
					// on domain members.
					if (!isDomainMember && userName.StartsWith(defaultDomain + "/", StringComparison.OrdinalIgnoreCase) || userName.StartsWith("./", StringComparison.OrdinalIgnoreCase))
						// If not domain member but 'Domain' prefixing the username is specified, remove the 'Domain' 
						// or 'Computer name' prefix sent from the installer (or Copy selfhost assemblies)
						userName = userName.Substring(userName.IndexOf('/') + 1);
				}
			}
			AddGroupAndUser(userName);

			// if the userName and password is specified, run the service under that account,
			// otherwise, run the service under LocalSystem account.
			if ((!string.IsNullOrEmpty(userName)) && (!string.IsNullOrEmpty(Context.Parameters[cnPassword])))
			{
				DataServiceProcessInstaller.Password = Context.Parameters[cnPassword];

				//We need to replace the / with the \ that Service Control Manager expects.
				//There is no known reason to change the case of the user name here.  Also, if the local
				//computer doesn't appear to be an AD member and someone still specified the domain name, remove it.
				Context.Parameters[cnUserName] = userName.Replace('/', '\\');
				DataServiceProcessInstaller.Username = Context.Parameters[cnUserName];
				// A name still without a backslash gets a ".\" prefix, so "svc" becomes ".\svc",
				// and the prefixed form is written back to Context.Parameters as well.
				if (DataServiceProcessInstaller.Username.IndexOf('\\') == -1)
				{
					//If the user didn't provide the domain or .\ and the local computer is not a AD member,
					//we prpefix a .\ since it is required.
					DataServiceProcessInstaller.Username = ".\\" + DataServiceProcessInstaller.Username;
					Context.Parameters[cnUserName] = DataServiceProcessInstaller.Username;
				}

				DataServiceProcessInstaller.Account = ServiceAccount.User;
			}
		}

		private void DataServiceProcessInstaller_AfterInstall(object sender, InstallEventArgs e)
		{
		}

		private void DataServiceInstaller_AfterInstall(object sender, InstallEventArgs e)
		{
			string assmPath = Assembly.GetExecutingAssembly().Location;
			// Uses the executable's file name and the guid constant; after uninstall the same pair
			// is unregistered.
			DCom.RegisterApplication(Path.GetFileName(assmPath), cnServiceName, guid, true);

			try
			{
				// Reduce the failure actions delay the Service Control Manager waits on restarting the BTSystem service
				// before restarting the service itself 
				using (var scm = new ServiceControlManager(null, null, ServiceControlAccessRights.SC_MANAGER_ALL_ACCESS))
				{
					// A zero handle means the service could not be opened, and both settings below
					// are skipped. Every exception in this block is swallowed, so these settings
					// never fail the install.
					IntPtr serviceHandle = scm.OpenService(cnServiceName, ServiceAccessRights.SERVICE_ALL_ACCESS);
					if (serviceHandle != IntPtr.Zero)
					{
						try
						{
							//Delayed Auto Start
							if (Environment.OSVersion.Version.Major == 6)
							{
								//Delayed Auto Start isn't needed on XP and doesn't work on Server 2003.
								scm.SetDelayedAutoStart(serviceHandle, true);
							}

							// The first two failures restart the service at once and later
							// failures take no action; the failure count resets after ResetPeriod
							// seconds.
							scm.SetFailureActions(serviceHandle, new ServiceFailureActions
							{
								ResetPeriod = 86400, // 24 hours
								Actions = new SC_ACTION[]
									   {   
										  new SC_ACTION { Delay = 0, // 0 seconds
														  Type = SC_ACTION_TYPE.SC_ACTION_RESTART },

										  new SC_ACTION { Delay = 0, // 0 seconds
														  Type = SC_ACTION_TYPE.SC_ACTION_RESTART },
											
										  new SC_ACTION { Delay = 0,
														  Type = SC_ACTION_TYPE.SC_ACTION_NONE }
									   },
								Command = null,
								RebootMessage = null
							});
						}
						finally
						{
							scm.CloseServiceHandle(serviceHandle);
						}
					}
				}
			}
			catch
			{ /* Parent service installer will handle exceptions */ }
		}

		private void DataServiceInstaller_AfterUninstall(object sender, InstallEventArgs e)
		{
			try
			{
				DeleteGroup();
			}
			catch { /* Do Nothing... will finish uninstalling and then report problem */ }

			string assmPath = Assembly.GetExecutingAssembly().Location;
			DCom.UnregisterApplication(Path.GetFileName(assmPath), guid);

		}

		/// <summary>
		/// Creates the group only when the lookup fails with the group-not-found code; any other
		/// COM error propagates. Rights are granted on every install, whether or not the group is
		/// new. Adding a user who is already a member is accepted through ERROR_MEMBER_IN_ALIAS;
		/// other errors rethrow.
		/// </summary>
		private void AddGroupAndUser(string userName)
		{
			DirectoryEntry computer = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer");
			DirectoryEntry group = null;
			try
			{ group = computer.Children.Find(SeagullGroupName, "group"); }
			catch (COMException err)
			{
				if (err.ErrorCode != ERROR_GROUP_NOT_FOUND)
				{
					throw;
				}
			}
			if (group == null)
			{
				group = computer.Children.Add(SeagullGroupName, "group");
				group.Properties["Description"].Add(SeagullGroupDescription);
				group.CommitChanges();
			}
			using (Lsa lsa = new Lsa())
			{
				lsa.AddPrivileges(SeagullGroupName, "SeIncreaseQuotaPrivilege");
				lsa.AddPrivileges(SeagullGroupName, "SeAssignPrimaryTokenPrivilege");
				lsa.AddPrivileges(SeagullGroupName, "SeBatchLogonRight");
				lsa.AddPrivileges(SeagullGroupName, "SeServiceLogonRight");
			}
			if (!string.IsNullOrEmpty(userName))
			{
				// The name still uses / separators here, which is the path form of the WinNT
				// provider.
				using (DirectoryEntry de = new DirectoryEntry("WinNT://" + userName + ",user"))
				{
					try
					{
						group.Invoke("Add", new object[] { de.Path.ToString() });
					}
					catch (TargetInvocationException tie)
					{
						var err = (COMException)tie.InnerException;
						if (err != null)
						{
							if (err.ErrorCode != ERROR_MEMBER_IN_ALIAS)
							{
								throw err;
							}
						}
						else
						{
							throw;
						}
					}
					group.CommitChanges();
				}
			}
			group.Dispose();
		}
				
		/// <summary>
		/// Builds the group's WinNT path from the machine and group names and removes it from the
		/// computer's children. Any exception reaches the caller, which ignores it.
		/// </summary>
		private void DeleteGroup()
		{
			//When we remove the group any custom rights the users who are not in the Administrator groups (i.e. our Windows service account) have will be removed.
			//We should remove these LSA custom rights if no longer needed.
			using (Lsa lsa = new Lsa())
			{
				lsa.RemovePrivileges(SeagullGroupName);
			}

			using (DirectoryEntry computer = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer"))
			{
				using (DirectoryEntry group = new DirectoryEntry("WinNT://" + Environment.MachineName + "/" + SeagullGroupName + ",group"))
				{
					computer.Children.Remove(group);
				}
			}
		}
	}
}
