using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Text;
using Seagull.Web.Client.Services;

namespace Seagull.Web.Client.Tests
{
	/// <summary>
	/// Serves the web print service on a loopback port the way its host on the client machine
	/// would: the main contract at the base address and the no-auth contract under NoAuth/.
	/// The program (Seagull.Web.Client.Host) takes its port from its App.config; these tests take a free one.
	/// </summary>
	public sealed class WebPrintServiceHost : IDisposable
	{
		private readonly WebServiceHost _host;
		private readonly WebServiceHost _noAuthHost;

		public WebPrintServiceHost()
		{
			int port;
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			BaseAddress = "http://127.0.0.1:" + port + "/";
			Service = new BarTenderWebPrintService();

			_host = new WebServiceHost(Service, new Uri(BaseAddress));
			_host.AddServiceEndpoint(typeof(IBarTenderWebPrintService), new WebHttpBinding(), "");
			_host.Open();

			_noAuthHost = new WebServiceHost(Service, new Uri(BaseAddress + "NoAuth/"));
			_noAuthHost.AddServiceEndpoint(typeof(IBarTenderWebPrintServiceNoAuth), new WebHttpBinding(), "");
			_noAuthHost.Open();
		}

		public string BaseAddress { get; private set; }

		public BarTenderWebPrintService Service { get; private set; }

		/// <summary>
		/// Sends a request and returns the status code, the headers and the body as text.
		/// </summary>
		public HttpWebResponse Send(string method, string pathAndQuery, string body, out string text)
		{
			var request = (HttpWebRequest)WebRequest.Create(BaseAddress + pathAndQuery);
			request.Method = method;
			if (body != null)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				request.ContentType = "application/octet-stream";
				request.ContentLength = bytes.Length;
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(bytes, 0, bytes.Length);
				}
			}

			HttpWebResponse response;
			try
			{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException ex) when (ex.Response != null)
			{
				response = (HttpWebResponse)ex.Response;
			}

			using (var reader = new StreamReader(response.GetResponseStream()))
			{
				text = reader.ReadToEnd();
			}
			response.Close();
			return response;
		}

		public string Get(string pathAndQuery)
		{
			string text;
			Send("GET", pathAndQuery, null, out text);
			return text;
		}

		public T GetJson<T>(string pathAndQuery)
		{
			return FromJson<T>(Get(pathAndQuery));
		}

		public static T FromJson<T>(string json)
		{
			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
			{
				return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
			}
		}

		public void Dispose()
		{
			_noAuthHost.Close();
			_host.Close();
		}
	}
}
