using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Web;
using DriverAutomationLibrary;
using Seagull.Web.Client.Services;
using Xunit;

namespace Seagull.Web.Client.Tests
{
	/// <summary>
	/// Calls the service over HTTP as the browser page on the client machine does.
	/// </summary>
	public class WebPrintServiceTests : IClassFixture<WebPrintServiceHost>
	{
		private readonly WebPrintServiceHost _host;

		public WebPrintServiceTests(WebPrintServiceHost host)
		{
			_host = host;
		}

		[Fact]
		public void HealthAndVersionAnswerOnBothContractsWithoutCaching()
		{
			string text;
			HttpWebResponse response = _host.Send("GET", "IsWorking?rand=17", null, out text);

			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			Assert.Equal("true", text);
			Assert.Equal("no-cache", response.Headers["Cache-Control"]);
			Assert.Equal("1", _host.Get("GetVersion?rand=18"));
			Assert.Equal("true", _host.Get("NoAuth/IsWorkingNoAuth?rand=19"));
			Assert.Equal("2", _host.Get("NoAuth/GetVersionNumber?rand=20"));
		}

		[Fact]
		public void CorsPreflightAllowsThePagesMethodsAndHeaders()
		{
			string text;
			HttpWebResponse response = _host.Send("OPTIONS", "PrintToPrintQueue", null, out text);

			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			Assert.Equal("POST, GET, OPTIONS", response.Headers["Access-Control-Allow-Methods"]);
			Assert.Equal("Content-Type, Accept, Authorization, DXScript", response.Headers["Access-Control-Allow-Headers"]);
		}

		/// <summary>
		/// Mono's UriTemplate matching hands every /Landing/... request the template's default path,
		/// so HomePage is called directly, inside an operation context as the host gives each call.
		/// </summary>
		[Fact]
		public void LandingServesTheBundledPageAndScriptAndNothingElse()
		{
			WebHeaderCollection headers;
			Assert.Equal(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "homepage-template.html")), HomePage(null, out headers));
			Assert.Equal("text/html; charset=utf-8", headers["Content-Type"]);
			Assert.Equal("no-cache", headers["Cache-Control"]);

			// The file name is matched after trimming and lower-casing.
			Assert.StartsWith("/*! jQuery v1.11.0", HomePage(" JQuery-1.11.0.MIN.JS ", out headers));
			Assert.Equal("application/javascript; charset=utf-8", headers["Content-Type"]);

			Assert.Equal(string.Empty, HomePage("../web.config", out headers));
			Assert.Equal("text/html; charset=utf-8", headers["Content-Type"]);
			Assert.Null(headers["Cache-Control"]);
		}

		/// <summary>
		/// Every call that runs as the caller needs the caller's Windows identity. A caller without
		/// one (as on this machine) gets empty lists and failure responses; no licence is issued and
		/// nothing reaches a printer.
		/// </summary>
		[Fact]
		public void WithoutTheCallersWindowsIdentityNothingIsListedLicensedOrPrinted()
		{
			string code = "licensed-print-code-" + Guid.NewGuid().ToString("N");

			Assert.Equal("[]", _host.Get("GetClientPrinters?rand=1"));
			Assert.Equal("[]", _host.Get("GetClientPorts?rand=2"));

			var license = _host.GetJson<PrintLicenseResponse>("CreatePrintLicensePrintQueue?printerName=Label1&rand=3");
			Assert.False(license.Success);
			Assert.Null(license.PrintLicense);
			Assert.StartsWith("Exception occurred", license.ErrorMessage);

			license = _host.GetJson<PrintLicenseResponse>("CreatePrintLicenseDirectPort?modelName=M&portType=ip&portValue=printer01%7C9100&rand=4");
			Assert.False(license.Success);

			var status = _host.GetJson<PrinterStatusResponse>("GetPrinterStatus?printerName=Label1&rand=5");
			Assert.False(status.Success);
			Assert.Equal("Label1", status.PrinterName);

			string text;
			HttpWebResponse response = _host.Send("POST", "PrintToPrintQueue?printerName=Label1&printJobNamePrefix=web&rand=6", code, out text);
			var queued = WebPrintServiceHost.FromJson<PrintResponse>(text);
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			Assert.False(queued.Success);
			Assert.Null(queued.JobName);

			var direct = WebPrintServiceHost.FromJson<PrintResponse>(
				SendText("POST", "PrintToPort?portType=ip&portValue=printer01%7C9100&rand=7", code));
			Assert.False(direct.Success);
			Assert.StartsWith("Exception occurred", direct.ErrorMessage);

			string records = Path.Combine(Path.GetTempPath(), "PrintEngineStandIn");
			Assert.False(Directory.Exists(records) && Directory.GetFiles(records).Any(f => File.ReadAllText(f).Contains(code)));
		}

		/// <summary>
		/// The spooler's job events of a subscribed printer fill the status history that
		/// GetPrintJobStatus returns.
		/// </summary>
		[Fact]
		public void SpoolerEventsOfASubscribedPrinterMakeUpTheJobStatus()
		{
			string printerName = "Label-" + Guid.NewGuid().ToString("N");
			string jobName = "web" + Guid.NewGuid().ToString("N");
			Subscribe(printerName);
			// A printer listed again is not subscribed twice, so each event is recorded once.
			Subscribe(printerName);
			PrintQueue queue = TrackedQueue(printerName);
			var job = new PrintJob(7, jobName);

			long before = DateTime.UtcNow.Ticks;
			Raise(queue, "OnJobSpooled", job);
			Raise(queue, "OnJobStarted", job);
			Raise(queue, "OnJobError", job, new PrinterStatus(printerName));
			Raise(queue, "OnJobRestarted", job);
			Raise(queue, "OnJobPrinted", job);

			var running = _host.GetJson<PrintJobStatusResponse>("GetPrintJobStatus?printJobName=" + jobName + "&rand=9");
			Assert.True(running.Success);
			Assert.Equal(jobName, running.JobName);
			Assert.Equal(new[] { "SPOO", "STAR", "ERRO", "REST", "PRIN" }, running.JobStatuses.Select(s => s.JobStatus));
			Assert.All(running.JobStatuses, s => Assert.InRange(s.EventTime, before, DateTime.UtcNow.Ticks));
			Assert.False(running.Done);
			Assert.False(running.CompletedSuccessfully);

			// The last of error, cancel and complete decides; finalizing adds no status entry.
			Raise(queue, "OnJobCompleted", job);
			Raise(queue, "OnJobFinalized", job);
			var done = _host.GetJson<PrintJobStatusResponse>("GetPrintJobStatus?printJobName=" + jobName + "&rand=10");
			Assert.Equal(5, done.JobStatuses.Count);
			Assert.True(done.Done);
			Assert.True(done.CompletedSuccessfully);

			Raise(queue, "OnJobCancelled", job);
			var cancelled = _host.GetJson<PrintJobStatusResponse>("GetPrintJobStatus?printJobName=" + jobName + "&rand=11");
			Assert.Equal("CANC", cancelled.JobStatuses.Last().JobStatus);
			Assert.False(cancelled.CompletedSuccessfully);

			var unknown = _host.GetJson<PrintJobStatusResponse>("GetPrintJobStatus?printJobName=nosuchjob&rand=12");
			Assert.False(unknown.Success);
			Assert.Equal("Print job name nosuchjob not found", unknown.ErrorMessage);
			Assert.Empty(unknown.JobStatuses);
		}

		private string HomePage(string path, out WebHeaderCollection headers)
		{
			using (var factory = new WebChannelFactory<IBarTenderWebPrintService>(new WebHttpBinding(), new Uri(_host.BaseAddress)))
			{
				var channel = (IContextChannel)factory.CreateChannel();
				using (new OperationContextScope(channel))
				using (var reader = new StreamReader(_host.Service.HomePage(path)))
				{
					headers = WebOperationContext.Current.OutgoingResponse.Headers;
					return reader.ReadToEnd();
				}
			}
		}

		private string SendText(string method, string pathAndQuery, string body)
		{
			string text;
			_host.Send(method, pathAndQuery, body, out text);
			return text;
		}

		/// <summary>
		/// GetClientPrinters subscribes each printer it lists; without a spooler here it lists none,
		/// so the subscription is made directly.
		/// </summary>
		private void Subscribe(string printerName)
		{
			typeof(BarTenderWebPrintService).GetMethod("SubscribeToPrinterEvents", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(_host.Service, new object[] { printerName });
		}

		private static PrintQueue TrackedQueue(string printerName)
		{
			var tracked = (Dictionary<string, PrintQueue>)typeof(BarTenderWebPrintService)
				.GetField("_trackedPrinters", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			lock (tracked)
			{
				return tracked[printerName];
			}
		}

		/// <summary>
		/// Raises a queue event as the print spooler would.
		/// </summary>
		private static void Raise(PrintQueue queue, string eventName, params object[] args)
		{
			var handlers = (Delegate)typeof(PrintQueue).GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(queue);
			Assert.Single(handlers.GetInvocationList());
			handlers.DynamicInvoke(args);
		}
	}
}
