using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Seagull.BtSystem;
using Seagull.BtSystem.Client;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.UI;
using Seagull.Framework.About;

namespace Seagull.DataViewer
{
  /// <summary>
  /// The history explorer: lists the status changes of the print jobs recorded in the system
  /// database, newest first. The database is the one the system data service of this computer
  /// uses (its options file names it). The window's place is kept in the registry under
  /// RegistryPath.
  /// </summary>
  public class Viewer : Form
  {
    private const string ApplicationName = "HistoryExplorer";
    private const string BoundsValue = "Bounds";

    /// <summary>
    /// The history, newest first; times are stored as UTC ticks.
    /// </summary>
    internal const string HistoryQuery =
      "SELECT s.[UTC], p.[GUID], st.[Code], ps.[Status], p.[ErrorOccurred] " +
      "FROM [dbo].[BtJobStatus] s " +
      "JOIN [dbo].[BtPrintJobs] p ON p.[PrintJobID] = s.[PrintJobID] " +
      "JOIN [dbo].[JobStates] st ON st.[JobStateID] = s.[JobStateID] " +
      "LEFT JOIN [dbo].[PrinterStatus] ps ON ps.[PrinterStatusID] = s.[PrinterStatusID] " +
      "ORDER BY s.[UTC] DESC, s.[JobStatusID] DESC";

    private readonly DataGridView m_grid = new DataGridView();
    private readonly ToolStripStatusLabel m_status = new ToolStripStatusLabel();

    /// <summary>
    /// HKEY_CURRENT_USER key of the viewer's settings.
    /// </summary>
    public static string RegistryPath { get; set; }

    /// <summary>
    /// Raised by Help, About; the sender is the viewer.
    /// </summary>
    public event EventHandler AboutDialogClicked;

    /// <param name="network">The system data services of the program; the history shown is the
    /// one of this computer's service.</param>
    public Viewer(BssNetwork network)
    {
      Text = UiHelper.AppName;
      Size = new Size(800, 500);
      StartPosition = FormStartPosition.WindowsDefaultLocation;

      MenuStrip menu = new MenuStrip();
      ToolStripMenuItem file = new ToolStripMenuItem("&File");
      file.DropDownItems.Add(new ToolStripMenuItem("&Refresh", null, delegate { LoadHistory(); }, Keys.F5));
      file.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, delegate { Close(); }));
      ToolStripMenuItem help = new ToolStripMenuItem("&Help");
      help.DropDownItems.Add(new ToolStripMenuItem("&About...", null, delegate { OnAboutDialogClicked(); }));
      menu.Items.AddRange(new ToolStripItem[] { file, help });

      m_grid.Dock = DockStyle.Fill;
      m_grid.ReadOnly = true;
      m_grid.AllowUserToAddRows = false;
      m_grid.AllowUserToDeleteRows = false;
      m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
      m_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

      StatusStrip status = new StatusStrip();
      status.Items.Add(m_status);

      Controls.Add(m_grid);
      Controls.Add(status);
      Controls.Add(menu);
      MainMenuStrip = menu;
    }

    /// <summary>
    /// The rows shown: time (local), print job, state code, printer status, error.
    /// </summary>
    internal DataTable History
    {
      get { return m_grid.DataSource as DataTable; }
    }

    internal string StatusText
    {
      get { return m_status.Text; }
    }

    /// <summary>
    /// The viewer comes with the Automation edition and above; without it a message says so.
    /// </summary>
    public static bool IsRequiredEdition()
    {
      if (SeagullAppManager.GetToolsVisibilityForCurrentEdition(ApplicationName) != ApplicationVisiblity.HIDDEN)
      {
        return true;
      }

      SeagullMessage.Show(SeagullMessage.MsgNum.MT_INTEG_ACCESS_NOT_ALLOWED, BarTenderLicensingRegistryInfo.EditionString,
        UiHelper.AppName, BarTenderLicensingRegistryInfo.GetEditionString(BtEdition.Automation));
      return false;
    }

    /// <summary>
    /// /Language=culture shows the viewer in that language, as the other programs of the suite;
    /// other arguments are ignored.
    /// </summary>
    public static void ParseCommandLine(string[] args)
    {
      foreach (string arg in args ?? new string[0])
      {
        const string language = "/Language=";
        if (arg.StartsWith(language, StringComparison.OrdinalIgnoreCase))
        {
          try
          {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(arg.Substring(language.Length));
          }
          catch (CultureNotFoundException)
          {
          }
        }
      }
    }

    /// <summary>
    /// Reads the history again: the connection string from the options file of the system data
    /// service of this computer, then the rows. Failures are shown in the status bar.
    /// </summary>
    internal void LoadHistory()
    {
      string connectionString = null;
      try
      {
        if (File.Exists(XmlDataService.LocalFileName))
        {
          connectionString = XmlDataService.Deserialize(File.ReadAllText(XmlDataService.LocalFileName)).Database.ConnectionString;
        }
      }
      catch (Exception e)
      {
        if (!(e is IOException) && !(e is UnauthorizedAccessException) && !(e is InvalidOperationException))
        {
          throw;
        }
        m_status.Text = e.Message;
        return;
      }

      if (string.IsNullOrEmpty(connectionString))
      {
        m_status.Text = string.Format("The system database is not set up ({0}).", XmlDataService.LocalFileName);
        return;
      }

      Cursor = Cursors.WaitCursor;
      try
      {
        m_grid.DataSource = ReadHistory(connectionString);
        m_status.Text = string.Format("{0} status changes in {1}", History.Rows.Count, new SqlConnectionStringBuilder(connectionString).InitialCatalog);
      }
      catch (Exception e)
      {
        if (!(e is SqlException) && !(e is InvalidOperationException) && !(e is ArgumentException))
        {
          throw;
        }
        m_status.Text = e.Message;
      }
      finally
      {
        Cursor = Cursors.Default;
      }
    }

    internal static DataTable ReadHistory(string connectionString)
    {
      DataTable table = new DataTable();
      table.Columns.Add("Time", typeof(DateTime));
      table.Columns.Add("Print Job", typeof(Guid));
      table.Columns.Add("State", typeof(string));
      table.Columns.Add("Printer Status", typeof(string));
      table.Columns.Add("Error", typeof(bool));
      using (SqlConnection connection = new SqlConnection(connectionString))
      using (SqlCommand command = new SqlCommand(HistoryQuery, connection))
      {
        connection.Open();
        using (SqlDataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            table.Rows.Add(new DateTime(reader.GetInt64(0), DateTimeKind.Utc).ToLocalTime(), reader.GetGuid(1), reader.GetString(2),
              reader.IsDBNull(3) ? string.Empty : reader.GetString(3), reader.GetBoolean(4));
          }
        }
      }
      return table;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      RestoreWindowBounds();
      if (Splash.HasInstance)
      {
        Splash.Instance.Close();
      }
      LoadHistory();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      SaveWindowBounds();
      base.OnFormClosed(e);
    }

    private void OnAboutDialogClicked()
    {
      EventHandler handler = AboutDialogClicked;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    private void RestoreWindowBounds()
    {
      if (string.IsNullOrEmpty(RegistryPath))
      {
        return;
      }

      using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
      {
        string bounds = key == null ? null : key.GetValue(BoundsValue) as string;
        if (bounds == null)
        {
          return;
        }

        try
        {
          Rectangle rectangle = (Rectangle)new RectangleConverter().ConvertFromInvariantString(bounds);
          if (SystemInformation.VirtualScreen.IntersectsWith(rectangle))
          {
            StartPosition = FormStartPosition.Manual;
            Bounds = rectangle;
          }
        }
        catch (Exception ex)
        {
          if (!(ex is FormatException) && !(ex is ArgumentException) && !(ex is NotSupportedException))
          {
            throw;
          }
        }
      }
    }

    private void SaveWindowBounds()
    {
      if (string.IsNullOrEmpty(RegistryPath) || WindowState != FormWindowState.Normal)
      {
        return;
      }

      using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
      {
        key.SetValue(BoundsValue, new RectangleConverter().ConvertToInvariantString(Bounds));
      }
    }
  }
}
