/*
 * Small SMTP and POP3 servers on the loopback for the mail tests. Each listener binds port 0 so
 * the system picks a free port, exposed by SmtpPort and Pop3Port. Each runs an accept loop on a
 * background task that serves one client at a time through a line-based session. SMTP sessions add
 * parsed MimeMessages to Sent, and POP3 sessions serve and delete raw CRLF text from Mailbox.
 * Dispose stops both listeners, which ends the loops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MimeKit;

namespace Seagull.Services.Integration.Server.Tests
{
	/// <summary>
	/// An SMTP server that keeps the messages sent to it (refusing one with no recipient), and a POP3
	/// server of one mailbox (user "reader", password "pw").
	/// </summary>
	internal sealed class MailServer : IDisposable
	{
		private readonly TcpListener _smtp = new TcpListener(IPAddress.Loopback, 0);
		private readonly TcpListener _pop3 = new TcpListener(IPAddress.Loopback, 0);
		public readonly List<MimeMessage> Sent = new List<MimeMessage>();
		public readonly List<string> Mailbox = new List<string>();

		public MailServer()
		{
			Serve(_smtp, Smtp);
			Serve(_pop3, Pop3);
		}

		public int SmtpPort { get { return ((IPEndPoint)_smtp.LocalEndpoint).Port; } }

		public int Pop3Port { get { return ((IPEndPoint)_pop3.LocalEndpoint).Port; } }

		/// <summary>
		/// The listener starts before the task, so the port is bound and LocalEndpoint readable
		/// once the constructor returns. After Stop, AcceptTcpClient throws and the catch ends the
		/// loop.
		/// </summary>
		private static void Serve(TcpListener listener, Action<StreamReader, StreamWriter> session)
		{
			listener.Start();
			Task.Run(() =>
			{
				while (true)
				{
					TcpClient client;
					try { client = listener.AcceptTcpClient(); }
					catch (Exception) { return; }
					using (client)
					using (var reader = new StreamReader(client.GetStream()))
					using (var writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true })
					{
						// Sessions run one after another on the same task, so a second client
						// waits until the first session returns.
						session(reader, writer);
					}
				}
			});
		}

		private void Smtp(StreamReader reader, StreamWriter writer)
		{
			writer.WriteLine("220 ready");
			// DATA before any RCPT is answered with 503; the mail test expects that code for a
			// message with no recipient.
			bool recipient = false;
			for (string line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
			{
				if (line.StartsWith("RCPT")) { recipient = true; writer.WriteLine("250 OK"); }
				else if (line.StartsWith("DATA") && !recipient) writer.WriteLine("503 no valid recipients");
				else if (line.StartsWith("DATA"))
				{
					writer.WriteLine("354 go");
					var data = new System.Text.StringBuilder();
					// Reads until a lone "." line. A line starting ".." loses one dot, undoing the
					// sender's dot-stuffing, and each line is rejoined with CRLF before MimeKit
					// parses the text.
					for (string text = reader.ReadLine(); text != "."; text = reader.ReadLine())
					{
						data.Append(text.StartsWith("..") ? text.Substring(1) : text).Append("\r\n");
					}
					lock (Sent) { Sent.Add(MimeMessage.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(data.ToString())))); }
					writer.WriteLine("250 stored");
				}
				else writer.WriteLine("250 OK");
			}
			writer.WriteLine("221 bye");
		}

		private void Pop3(StreamReader reader, StreamWriter writer)
		{
			writer.WriteLine("+OK ready");
			var deleted = new HashSet<int>();
			for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
			{
				string[] words = line.Split(' ');
				List<string> messages;
				lock (Mailbox) { messages = Mailbox.ToList(); }
				switch (words[0])
				{
					case "CAPA": writer.WriteLine("+OK"); writer.WriteLine("USER"); writer.WriteLine("TOP"); writer.WriteLine("."); break;
					case "USER": writer.WriteLine("+OK"); break;
					// Any USER is accepted; only the password "pw" is checked.
					case "PASS": writer.WriteLine(words[1] == "pw" ? "+OK" : "-ERR wrong password"); break;
					// The count and total character length cover every message, including ones
					// marked deleted in this session.
					case "STAT": writer.WriteLine("+OK {0} {1}", messages.Count, messages.Sum(m => m.Length)); break;
					case "TOP":
					case "RETR":
						string message = messages[int.Parse(words[1]) - 1];
						writer.WriteLine("+OK");
						// TOP ignores its line count and sends the headers through the blank line.
						// For "Subject: Hello\r\n\r\nnot an order\r\n" it sends "Subject:
						// Hello\r\n\r\n". The terminating "." gets a CRLF first only when the text
						// does not already end with one.
						writer.Write(words[0] == "TOP" ? message.Substring(0, message.IndexOf("\r\n\r\n") + 4) : message);
						writer.WriteLine(message.EndsWith("\r\n") ? "." : "\r\n.");
						break;
					// DELE only marks the message, turning the 1-based number into a 0-based
					// index. Message numbers stay fixed until QUIT applies the deletions.
					case "DELE": deleted.Add(int.Parse(words[1]) - 1); writer.WriteLine("+OK"); break;
					case "QUIT":
						// Highest index first, so each removal leaves the lower indexes still to
						// be removed in place.
						lock (Mailbox) { foreach (int index in deleted.OrderByDescending(index => index)) Mailbox.RemoveAt(index); }
						writer.WriteLine("+OK bye");
						return;
					default: writer.WriteLine("-ERR unknown"); break;
				}
			}
		}

		public void Dispose()
		{
			_smtp.Stop();
			_pop3.Stop();
		}
	}
}
