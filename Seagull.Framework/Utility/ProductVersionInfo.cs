namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Versions of the .NET Framework.
	/// </summary>
	public enum DotNetVersions
	{
		/// <summary>1.0</summary>
		Net10,
		/// <summary>1.1</summary>
		Net11,
		/// <summary>2.0</summary>
		Net20,
		/// <summary>2.0 SP1</summary>
		Net20SP1,
		/// <summary>3.0</summary>
		Net30,
		/// <summary>3.0 SP1</summary>
		Net30SP1,
		/// <summary>3.5</summary>
		Net35,
		/// <summary>3.5 SP1</summary>
		Net35SP1,
		/// <summary>4.0</summary>
		Net40,
		/// <summary>4.5</summary>
		Net45,
	}

	/// <summary>
	/// Windows versions, for lists of supported systems.
	/// </summary>
	public enum OSVersions
	{
	}

	/// <summary>
	/// SQL Server releases, numbered by major version.
	/// </summary>
	public enum SqlServerVersions
	{
	}

	/// <summary>
	/// A product and its version.
	/// </summary>
	public class ProductVersionInfo
	{
		/// <summary>An unknown product.</summary>
		public ProductVersionInfo()
		{
			ProductName = string.Empty;
		}

		/// <summary>A product identified by number (for example a <see cref="SqlServerVersions"/> value).</summary>
		public ProductVersionInfo(int productId, int major, int minor, int servicePack)
			: this()
		{
			ProductId = productId;
			Major = major;
			Minor = minor;
			ServicePack = servicePack;
		}

		/// <summary>A product identified by name.</summary>
		public ProductVersionInfo(int major, int minor, string productName)
		{
			Major = major;
			Minor = minor;
			ProductName = productName ?? string.Empty;
		}

		/// <summary>Number of the product.</summary>
		public int ProductId { get; set; }

		/// <summary>Name of the product.</summary>
		public string ProductName { get; set; }

		/// <summary>Major version.</summary>
		public int Major { get; set; }

		/// <summary>Minor version.</summary>
		public int Minor { get; set; }

		/// <summary>Service pack.</summary>
		public int ServicePack { get; set; }
	}
}
