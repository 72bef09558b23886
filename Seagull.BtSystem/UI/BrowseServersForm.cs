using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Seagull.BtSystem.Client;

namespace Seagull.BtSystem.UI
{
	/// <summary>
	/// Lets the user pick a database server from the servers found on the network, or type the
	/// name of another one.
	/// </summary>
	public class BrowseServersForm : Form
	{
		private readonly MsSqlSearcher _searcher;
		private readonly DatasourceExtractor _extractor;
		private readonly List<string> _excludedServers;
		private readonly bool _localServersOnly;
		private readonly ListBox _serverList = new ListBox();
		private readonly TextBox _serverName = new TextBox();

		/// <param name="searcher">Finds the SQL Server instances.</param>
		/// <param name="extractor">Reads the data sources known to the system data services.</param>
		/// <param name="excludedServers">Servers not to offer.</param>
		/// <param name="localServersOnly">Offer only the servers on this computer.</param>
		public BrowseServersForm(MsSqlSearcher searcher, DatasourceExtractor extractor, List<string> excludedServers, bool localServersOnly)
		{
			_searcher = searcher;
			_extractor = extractor;
			_excludedServers = excludedServers ?? new List<string>();
			_localServersOnly = localServersOnly;

			Text = "Browse for Servers";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new System.Drawing.Size(320, 300);

			_serverList.SetBounds(10, 10, 300, 210);
			_serverList.SelectedIndexChanged += (sender, e) => { if (_serverList.SelectedItem != null) _serverName.Text = (string)_serverList.SelectedItem; };
			_serverList.DoubleClick += (sender, e) => { if (_serverList.SelectedItem != null) DialogResult = DialogResult.OK; };
			_serverName.SetBounds(10, 230, 300, 20);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			ok.SetBounds(150, 262, 75, 25);
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			cancel.SetBounds(235, 262, 75, 25);
			Controls.AddRange(new Control[] { _serverList, _serverName, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// The server chosen or typed; empty when none.
		/// </summary>
		public string SelectedServerName
		{
			get { return _serverName.Text.Trim(); }
		}

		/// <summary>
		/// Offers the servers of the list, less the excluded ones (and those on other computers
		/// when only local servers are offered), sorted and each once.
		/// </summary>
		public void IntializeFromList(IEnumerable<string> servers)
		{
			_serverList.Items.Clear();
			_serverName.Text = string.Empty;
			IEnumerable<string> offered = (servers ?? Enumerable.Empty<string>())
				.Where(s => !string.IsNullOrWhiteSpace(s))
				.Where(s => !_excludedServers.Contains(s, StringComparer.OrdinalIgnoreCase))
				.Where(s => !_localServersOnly || MsSqlSearcher.IsLocalServer(s))
				.Distinct(StringComparer.OrdinalIgnoreCase)
				.OrderBy(s => s, StringComparer.OrdinalIgnoreCase);
			_serverList.Items.AddRange(offered.Cast<object>().ToArray());
		}
	}
}
