using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.Diagnostics;
using Seagull.BtSystem.Server;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.UI;
using Seagull.Framework.Logging;
using Seagull.Framework.Services.Host;
using Seagull.Framework.Utility;
using Seagull.Services.Hosts.Integration.Messaging;
using Seagull.Services.Hosts.StorageSite;

namespace Seagull.BtSystem
{
	public class Service : WcfWindowsServiceBase
	{
	    private static Log _log = new Log();
        #region Native
		private static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002L));

		private const int KEY_QUERY_VALUE = 1;
		private const int KEY_NOTIFY = 0x0010;

		private const int STANDARD_RIGHTS_READ = 0x00020000;

		[DllImport("advapi32.dll", SetLastError = true)]
		unsafe static extern int RegOpenKeyEx(IntPtr hKey, string subKey, uint options, int samDesired, out IntPtr phkResult);

		[DllImport("advapi32.dll", SetLastError = true)]
		unsafe static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool bWatchSubtree, int dwNotifyFilter, IntPtr hEvent, bool fAsynchronous);

		[DllImport("advapi32.dll", SetLastError = true)]
		unsafe static extern int RegCloseKey(IntPtr hKey);
		#endregion
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private TcpServerChannel m_TCPChannel;
        private IpcServerChannel m_IPCChannel;

		private readonly ServiceProperties _serviceProperties;

		protected Thread m_thread;

        // still have remoting (this is used by the BtSystemService.exe)
        public Service()
		{
		    _serviceProperties = ServiceProperties.Instance;

			InitializeComponent();

            var filterManagementService = string.Empty;

		    Dictionary<string, string> appSettings = null;

            AddWcfService(new IntegrationMessagingWCFServices(filterManagementService, appSettings));
		    AddWcfService(new StorageSiteWCFService());
		}

        public static void LoadFromFile()
		{
			try
			{
				ServiceProperties.Instance.Load();
				ServiceProperties.Instance.Apply(false);
			}
			catch (Exception ex)
			{
				DataServiceTrace.TraceError(MsgNum.serviceOptionsLoadError, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CANNOT_LOAD_SERVICE_OPTIONS_FROM_FILE + ": ", ex);
			}
		}

		private CommonSecurityDescriptor GetUsersSecurityDescriptor()
		{
			SecurityIdentifier sidUsers = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
			DiscretionaryAcl dacl = new DiscretionaryAcl(false, false, 1);

			dacl.AddAccess(AccessControlType.Allow, sidUsers, unchecked((int)0xFFFFFFFF), InheritanceFlags.None, PropagationFlags.None);

			return new CommonSecurityDescriptor(false, false, 
				ControlFlags.OwnerDefaulted | ControlFlags.GroupDefaulted | ControlFlags.DiscretionaryAclPresent,
				null, null, null, dacl);
		}

		protected override void OnStart(string[] args)
		{
			//Set the state on startup.
			ServerState.State = ServerState.States.Starting;

			//Base must be done first to init the event log
			base.OnStart(args);

			LoadFromFile();

			// check the registry for the user language setting, and get the LCID and the corresponding CultureInfo
			CultureInfo culture = UiHelper.CurrentCulture;
			if (culture != null)
				// change the BarTender String culture
				BtStrings.Culture = culture;

			// create the tcpchannel
			try
			{
				BinaryServerFormatterSinkProvider binaryServerProvider = new BinaryServerFormatterSinkProvider();
				binaryServerProvider.TypeFilterLevel = TypeFilterLevel.Low; // the clients pass plain values; objects they would pass by reference are refused

				IDictionary tcpProperties = new System.Collections.Hashtable();
				tcpProperties["name"] = "tcp data service";
				tcpProperties["port"] = _serviceProperties.DataServiceSettings.TcpPortDataService;
				tcpProperties["tokenImpersonationLevel"] = TokenImpersonationLevel.Impersonation;
				tcpProperties["secure"] = true;

				m_TCPChannel = new TcpServerChannel(tcpProperties, binaryServerProvider);
				ChannelServices.RegisterChannel(m_TCPChannel, false);
			}
			catch (Exception ex)
			{
				DataServiceTrace.TraceError(MsgNum.tcpServerChannelCreationFailed, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CANNOT_CREATE_TCPIP_CHANNEL + ": ", ex);
			}

			// create the ipcchannel
			try
			{
				BinaryServerFormatterSinkProvider binaryServerProvider = new BinaryServerFormatterSinkProvider();
				binaryServerProvider.TypeFilterLevel = TypeFilterLevel.Low; // the clients pass plain values; objects they would pass by reference are refused

				System.Collections.IDictionary ipcProperties = new System.Collections.Hashtable();
				ipcProperties["name"] = "ipc data service";
				ipcProperties["priority"] = "20";
				ipcProperties["portName"] = _serviceProperties.DataServiceSettings.IpcPortDataService;
				ipcProperties["tokenImpersonationLevel"] = TokenImpersonationLevel.Impersonation;
				ipcProperties["secure"] = true;
				ipcProperties["exclusiveAddressUse"] = false;// to allow SPP stand alone to run in Vista

				CommonSecurityDescriptor ipcSecurityDescriptor = null;

				if (StringUtility.EqualInvariantCultureIgnoreCase(_serviceProperties.DataServiceSettings.IpcAuthorizedGroupDataService, "Users"))
				{
					ipcSecurityDescriptor = GetUsersSecurityDescriptor();
				}
				else
				{
					ipcProperties["authorizedGroup"] = _serviceProperties.DataServiceSettings.IpcAuthorizedGroupDataService;
				}

				m_IPCChannel = CreateIpcServerChannel(ipcProperties, binaryServerProvider, ipcSecurityDescriptor);
				ChannelServices.RegisterChannel(m_IPCChannel, false);
			}
			catch (Exception ex)
			{
				DataServiceTrace.TraceError(MsgNum.localIpcServerChannelCreationFailed, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CANNOT_CREATE_IPC_CHANNEL + ": ", ex);
			}

			// register the server class with remoting
			try
			{
				RemotingConfiguration.RegisterWellKnownServiceType(typeof(DataService), _serviceProperties.DataServiceSettings.DataServiceSingleton, System.Runtime.Remoting.WellKnownObjectMode.Singleton);
			}
			catch (Exception ex)
			{
				DataServiceTrace.TraceError(MsgNum.registerRemoteServiceTypesFailed, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CANNOT_REGISTER_REMOTE_SERVICE_TYPES + ": ", ex);
			}

			DataServiceSingleton.Start();

			//	Start the monitoring thread for language changes
			m_thread = new Thread(new ThreadStart(RunLanguageMonitor));
			m_thread.IsBackground = true;
			m_thread.Start();
		}

		// Kept apart so that a runtime without this constructor (Mono) fails at the call, inside the
		// caller's try, rather than when OnStart is compiled.
		private static IpcServerChannel CreateIpcServerChannel(IDictionary properties, IServerChannelSinkProvider sinkProvider, CommonSecurityDescriptor securityDescriptor)
		{
			return new IpcServerChannel(properties, sinkProvider, securityDescriptor);
		}

		protected override void OnStop()
		{
			ServerState.State = ServerState.States.Stopping;

			// stop the languageMonitor created in OnStart
			m_thread.Abort();

			//	Do this before all the other threads end since it will rais an error on abort trying to update
			// the DB.
			BtRequestManager.Stop();

			DataServiceSingleton.Stop();

			//	unregester the tcp channel
			if (m_TCPChannel != null)
			{
				ChannelServices.UnregisterChannel(m_TCPChannel);
				m_TCPChannel.StopListening(null);
				m_TCPChannel = null;
			}

			// unregister the ipc channel
			if (m_IPCChannel != null)
			{
				ChannelServices.UnregisterChannel(m_IPCChannel);
				m_IPCChannel.StopListening(null);
				m_IPCChannel = null;
			}

            //Call the base class last so that all of our WCF services have stopped running before the WindowsServiceBase is stopped.
            base.OnStop();
		}

		protected void RunLanguageMonitor()
		{
			try
			{
				unsafe
				{
					IntPtr key, evnt = (IntPtr)0;
					//	open the language key to monitor
					int result = RegOpenKeyEx(HKEY_LOCAL_MACHINE, UiHelper.RegistryLanguagePath, 0, STANDARD_RIGHTS_READ | KEY_QUERY_VALUE | KEY_NOTIFY, out key);
					if (result != 0)
					{
						// failed
						throw new Win32Exception(result);
					}
					// loop wait until language changes
					while (true)
					{
						RegNotifyChangeKeyValue(key, true, 4, evnt, false);
						// check the registry for the new user language setting, and get the LCID
						CultureInfo culture = UiHelper.CurrentCulture;
						if (culture.LCID != BtStrings.Culture.LCID)
						{
							DataServiceSingleton.SuspendAllThreads();

							//	clear all the caches. Allows them to re-init with the new Culture
							DataServiceSingleton.ClearAllCaches();

							//	format of exception changed (not overrideable because they are a property)
							BtStrings.Culture = culture;

							DataServiceSingleton.ResumeAllThreads();
						}
					}
				}
			}
			catch
			{
			}
		}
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
			this.components = new System.ComponentModel.Container();
            this.ServiceName = "BarTender System Service";
		}

		#endregion
	}
}
