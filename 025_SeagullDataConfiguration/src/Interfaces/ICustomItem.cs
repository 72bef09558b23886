namespace Seagull.Data.Configuration.Interfaces
{
    /// <summary>   A custom item of a combo box popup. </summary>
    public interface ICustomItem
    {
        /// <summary>   Gets the value the item stands for. </summary>
        object EditValue { get; }
    }
}
