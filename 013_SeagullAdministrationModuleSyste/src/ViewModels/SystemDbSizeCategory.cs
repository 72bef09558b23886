namespace Seagull.Administration.Module.SystemDb.ViewModels
{
	/// <summary>
	/// Size row of a group (files or tables), with its parts as Items.
	/// </summary>
	public class SystemDbSizeCategory : SystemDbSizeInfoBase<SystemDbSizeCategories, long?, long?>
	{
	}
}
