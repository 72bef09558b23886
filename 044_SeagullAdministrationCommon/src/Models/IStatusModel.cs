namespace Seagull.Administration.Common.Models
{
    using System.ComponentModel;
    using System.Threading.Tasks;

    /// <summary>
    /// Abstracts a long-lasting (potentially infinite) operation, querying data 
    /// about some external situation; with a property which gets updated every
    /// time the data changes.
    /// </summary>
    public interface IStatusModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts the background operation.
        /// </summary>
        /// <returns>An asynchronous task object.</returns>
        Task Start();

        /// <summary>
        /// Cancels the background operation.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Gets whether the operation has started.
        /// </summary>
        bool IsStarted { get; }
    }
}
