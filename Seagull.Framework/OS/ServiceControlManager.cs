using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Seagull.Framework.OS
{
	/// <summary>
	/// Access rights to the service control manager.
	/// </summary>
	public enum ServiceControlAccessRights
	{
		/// <summary>All rights.</summary>
		SC_MANAGER_ALL_ACCESS = 0xF003F,
		/// <summary>All rights (other spelling).</summary>
		AllAccess = SC_MANAGER_ALL_ACCESS,
	}

	/// <summary>
	/// Access rights to a service.
	/// </summary>
	public enum ServiceAccessRights
	{
		/// <summary>All rights.</summary>
		SERVICE_ALL_ACCESS = 0xF01FF,
		/// <summary>All rights (other spelling).</summary>
		AllAccess = SERVICE_ALL_ACCESS,
	}

	/// <summary>
	/// What the service control manager does when a service fails.
	/// </summary>
	public enum SC_ACTION_TYPE
	{
		/// <summary>Nothing.</summary>
		SC_ACTION_NONE = 0,
		/// <summary>Restart the service.</summary>
		SC_ACTION_RESTART = 1,
		/// <summary>Nothing (other spelling).</summary>
		NONE = SC_ACTION_NONE,
		/// <summary>Restart the service (other spelling).</summary>
		RESTART = SC_ACTION_RESTART,
	}

	/// <summary>
	/// One failure action: what to do and after how many milliseconds.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SC_ACTION
	{
		/// <summary>The action.</summary>
		public SC_ACTION_TYPE Type;
		/// <summary>Milliseconds to wait before the action.</summary>
		public int Delay;
	}

	/// <summary>
	/// The failure actions of a service: the n-th action applies to the n-th failure, the last one to
	/// all later failures; the count resets after <see cref="ResetPeriod"/> seconds without failure.
	/// </summary>
	public class ServiceFailureActions
	{
		/// <summary>Seconds without failure after which the failure count returns to zero.</summary>
		public int ResetPeriod { get; set; }
		/// <summary>The actions, by failure count.</summary>
		public SC_ACTION[] Actions { get; set; }
		/// <summary>Command line run by a run-command action.</summary>
		public string Command { get; set; }
		/// <summary>Message broadcast before a reboot action.</summary>
		public string RebootMessage { get; set; }
	}

	/// <summary>
	/// A connection to the service control manager, for settings the .NET installers do not make.
	/// </summary>
	public sealed class ServiceControlManager : IDisposable
	{
		private const int SERVICE_CONFIG_FAILURE_ACTIONS = 2;
		private const int SERVICE_CONFIG_DELAYED_AUTO_START_INFO = 3;

		private IntPtr _handle;

		/// <summary>
		/// Connects to the service control manager of a machine (null: this one).
		/// </summary>
		public ServiceControlManager(string machineName, string databaseName, ServiceControlAccessRights rights)
		{
			_handle = OpenSCManager(machineName, databaseName, (int)rights);
			if (_handle == IntPtr.Zero)
			{
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// Opens a service; zero when it is not installed or access is denied.
		/// </summary>
		public IntPtr OpenService(string serviceName, ServiceAccessRights rights)
		{
			return OpenService(_handle, serviceName, (int)rights);
		}

		/// <summary>
		/// Switches delayed automatic start on or off.
		/// </summary>
		public void SetDelayedAutoStart(IntPtr service, bool delayed)
		{
			int info = delayed ? 1 : 0;
			if (!ChangeServiceConfig2(service, SERVICE_CONFIG_DELAYED_AUTO_START_INFO, ref info))
			{
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// Sets what happens when the service fails.
		/// </summary>
		public void SetFailureActions(IntPtr service, ServiceFailureActions failureActions)
		{
			SC_ACTION[] actions = failureActions.Actions ?? new SC_ACTION[0];
			int size = Marshal.SizeOf(typeof(SC_ACTION));
			IntPtr buffer = Marshal.AllocHGlobal(size * Math.Max(actions.Length, 1));
			try
			{
				for (int i = 0; i < actions.Length; i++)
				{
					Marshal.StructureToPtr(actions[i], buffer + i * size, false);
				}
				SERVICE_FAILURE_ACTIONS info = new SERVICE_FAILURE_ACTIONS
				{
					dwResetPeriod = failureActions.ResetPeriod,
					lpRebootMsg = failureActions.RebootMessage,
					lpCommand = failureActions.Command,
					cActions = actions.Length,
					lpsaActions = buffer
				};
				if (!ChangeServiceConfig2(service, SERVICE_CONFIG_FAILURE_ACTIONS, ref info))
				{
					throw new Win32Exception(Marshal.GetLastWin32Error());
				}
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		/// <summary>
		/// Closes a service handle from <see cref="OpenService(string, ServiceAccessRights)"/>.
		/// </summary>
		public void CloseServiceHandle(IntPtr service)
		{
			CloseServiceHandleNative(service);
		}

		/// <summary>
		/// Closes the connection.
		/// </summary>
		public void Dispose()
		{
			if (_handle != IntPtr.Zero)
			{
				CloseServiceHandleNative(_handle);
				_handle = IntPtr.Zero;
			}
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SERVICE_FAILURE_ACTIONS
		{
			public int dwResetPeriod;
			public string lpRebootMsg;
			public string lpCommand;
			public int cActions;
			public IntPtr lpsaActions;
		}

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr OpenSCManager(string machineName, string databaseName, int desiredAccess);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr OpenService(IntPtr manager, string serviceName, int desiredAccess);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern bool ChangeServiceConfig2(IntPtr service, int infoLevel, ref int info);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern bool ChangeServiceConfig2(IntPtr service, int infoLevel, ref SERVICE_FAILURE_ACTIONS info);

		[DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle", SetLastError = true)]
		private static extern bool CloseServiceHandleNative(IntPtr handle);
	}
}
