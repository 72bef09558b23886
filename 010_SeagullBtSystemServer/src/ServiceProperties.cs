using System;
using System.IO;
using Seagull.BtSystem.DataAccess;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// The options of the system data service in this process: loaded from and saved to the
  /// options file, and applied to the data access layer.
  /// </summary>
  public class ServiceProperties
  {
    private static readonly ServiceProperties m_instance = new ServiceProperties();

    private XmlDataService m_options = new XmlDataService();


    public static ServiceProperties Instance
    {
      get
      {
        return m_instance;
      }
    }


    /// <summary>
    /// The options file: DataService.xml in the Seagull\System folder of the common application
    /// data.
    /// </summary>
    public string FileName { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "System", "DataService.xml");


    public XmlDataService DataServiceOptions
    {
      get
      {
        return m_options;
      }
    }


    public DataServiceSettings DataServiceSettings
    {
      get
      {
        return m_options.Settings;
      }
    }


    /// <summary>
    /// True once options were loaded from the file or saved to it; before, the built-in defaults
    /// are in use.
    /// </summary>
    public bool HasRealConfig { get; private set; }


    /// <summary>
    /// Reads the options file. Without a file the current options stay; a file that cannot be
    /// read or parsed throws.
    /// </summary>
    public void Load()
    {
      if (!File.Exists(FileName))
      {
        return;
      }

      m_options = XmlDataService.Deserialize(File.ReadAllText(FileName));
      HasRealConfig = true;
    }


    public void Save()
    {
      Directory.CreateDirectory(Path.GetDirectoryName(FileName));
      File.WriteAllText(FileName, XmlDataService.Serialize(m_options));
      HasRealConfig = true;
    }


    /// <summary>
    /// Makes the data access layer use the configured database. Returns false, changing nothing,
    /// when the connection string is malformed. An empty one keeps the current connection.
    /// </summary>
    /// <param name="bReset">true while the service runs: pooled connections and cached rows of the
    /// previous database are dropped.</param>
    public bool Apply(bool bReset)
    {
      string connectionString = m_options.Database == null ? null : m_options.Database.ConnectionString;
      if (!string.IsNullOrEmpty(connectionString))
      {
        try
        {
          EntityFactory.DbFactory.CreateConnectionStringBuilder().ConnectionString = connectionString;
        }
        catch (ArgumentException)
        {
          return false;
        }

        DbProviderProperties.Instance.ConnectionString = connectionString;
      }

      if (bReset)
      {
        EntityFactory.ClearConnectionPool();
        PrinterStatusCache.Instance.Clear();
      }

      return true;
    }
  }
}
