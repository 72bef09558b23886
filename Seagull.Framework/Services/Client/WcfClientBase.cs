using System;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Seagull.Framework.Services.Client
{
	/// <summary>
	/// Base of the WCF clients: a <see cref="ClientBase{TChannel}"/> that impersonates at a given level
	/// and is closed (or aborted when closing fails) on dispose.
	/// </summary>
	public abstract class WcfClientBase<T> : ClientBase<T>, IDisposable where T : class
	{
		/// <summary>
		/// A client using the endpoint of the configuration file.
		/// </summary>
		protected WcfClientBase()
		{
		}

		/// <summary>
		/// A client for an address; without a binding, net.tcp.
		/// </summary>
		protected WcfClientBase(EndpointAddress address, Binding binding, TokenImpersonationLevel impersonationLevel)
			: base(binding ?? new NetTcpBinding(), address)
		{
			ClientCredentials.Windows.AllowedImpersonationLevel = impersonationLevel;
		}

		/// <summary>
		/// A client for a named endpoint of the configuration file, optionally at another address.
		/// </summary>
		protected WcfClientBase(string endpointConfigurationName, EndpointAddress address, TokenImpersonationLevel impersonationLevel)
			: base(endpointConfigurationName)
		{
			if (address != null)
			{
				Endpoint.Address = address;
			}
			ClientCredentials.Windows.AllowedImpersonationLevel = impersonationLevel;
		}

		/// <summary>
		/// Closes the client; aborts it when closing fails.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if (State == CommunicationState.Faulted)
				{
					Abort();
				}
				else
				{
					Close();
				}
			}
			catch (Exception)
			{
				Abort();
			}
		}
	}
}
