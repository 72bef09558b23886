/*
 * Tests the web request trigger and the web request action over HTTP on the loopback interface.
 * For the trigger, Call sends requests and returns the content type and body the integration
 * answered with. For the action, an HttpListener on a background task answers two calls, echoing
 * the method and body, and returns 404 for /missing.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	using Integration = global::BarTender.Services.Integrations.Integration;

	/// <summary>
	/// The web request trigger answers the requests it runs for, and the web request action calls a
	/// server of the test's own on the loopback.
	/// </summary>
	public class WebRequestTests : IntegrationFileRun
	{
		/// <summary>
		/// Writes content as the UTF-8 request body, then reads the whole response; GetResponse
		/// throws WebException for an error status, so an answer that isn't a success fails the
		/// test.
		/// </summary>
		private static string Call(string method, string url, string content)
		{
			var request = WebRequest.CreateHttp(url);
			request.Method = method;
			byte[] bytes = Encoding.UTF8.GetBytes(content);
			using (Stream stream = request.GetRequestStream())
			{
				stream.Write(bytes, 0, bytes.Length);
			}
			using (WebResponse response = request.GetResponse())
			using (var reader = new StreamReader(response.GetResponseStream()))
			{
				return response.ContentType + " " + reader.ReadToEnd();
			}
		}

		[Fact]
		public void EachRequestRunsTheActionsAndIsAnsweredWithTheResponseTheySet()
		{
			int port = Loopback.FreePort();
			var trigger = new WebRequestIntegration { Port = port, ServiceName = "orders", ResponseFormat = ResponseFormat.PlainText };
			var answer = new SetVariablesAction();
			// The trigger answers with the Response variable, so this action sets the body: the
			// method, the request body, and the path with its query.
			answer.Private_VariableDictionary["Response"] = "%HttpMethod% %EventData% %UrlPathAndQuery%";

			Integration integration = Deploy(trigger, answer);

			string url = string.Format("http://127.0.0.1:{0}/Integration/orders/", port);
			Assert.Equal("text/plain; charset=utf-8 POST first /Integration/orders/", Call("POST", url, "first"));
			Assert.Equal("text/plain; charset=utf-8 PUT second /Integration/orders/?n=2", Call("PUT", url + "?n=2", "second"));
			// With no trigger count the trigger keeps serving, so the integration is still Running
			// after both calls.
			Assert.Equal(IntegrationActionStatus.Running, integration.Status);
		}

		[Fact]
		public void TheAnswerGoesIntoTheResponseVariablesAndAStatusNotListedAsSuccessfulFails()
		{
			int port = Loopback.FreePort();
			var server = new HttpListener();
			server.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			server.Start();
			Task.Run(() =>
			{
				// Exactly two calls are served, one per action.
				for (int i = 0; i < 2; i++)
				{
					HttpListenerContext call = server.GetContext();
					string content = new StreamReader(call.Request.InputStream).ReadToEnd();
					// Only /missing is answered 404, and the body is written either way.
					call.Response.StatusCode = call.Request.Url.AbsolutePath == "/missing" ? 404 : 200;
					byte[] bytes = Encoding.UTF8.GetBytes(call.Request.HttpMethod + "-" + content);
					call.Response.OutputStream.Write(bytes, 0, bytes.Length);
					call.Response.Close();
				}
			});
			string url = string.Format("http://127.0.0.1:{0}/", port);
			// With no Method set, the action sends POST, as the echoed POST-item shows, and that
			// answer lands in Answer.
			var send = new SendWebRequestAction { URL = url + "orders", Source = { Value = "item" }, HTTPRequestResponseVariable = "Answer" };
			var missing = new SendWebRequestAction { URL = url + "missing", Method = WebRequestMethod.GET, IgnoreErrors = true };

			try
			{
				Integration integration = Deploy(OneEvent(), send, missing, MakeFolder("%Answer% %Response%"));

				Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
				// The 404 body GET- still reaches %Response%, as the folder name shows.
				Assert.True(Directory.Exists(Path.Combine(Folder, "POST-item GET-")));
				Assert.Equal(IntegrationActionStatus.Faulted, integration.Actions.Actions[1].Status);
				Assert.Equal("The server answered 404 Not Found.", integration.Actions.Actions[1].LastErrorMessage);
			}
			finally
			{
				// The listener is closed even when an assertion fails.
				server.Close();
			}
		}
	}
}
