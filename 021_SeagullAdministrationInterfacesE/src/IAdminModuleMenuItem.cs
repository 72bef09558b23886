using Seagull.Security.Licensing;

namespace Seagull.Administration.Interfaces
{
    /// <summary>
    /// A module page as the administration console hosts it.
    /// </summary>
    public interface IAdminModuleMenuItem
    {
        /// <summary>
        /// Gets the id other pages navigate to this page by.
        /// </summary>
        string PageId { get; }

        /// <summary>
        /// Gets the editions the page is offered in.
        /// </summary>
        BarTenderEditions Editions { get; }

        /// <summary>
        /// Gets or sets what the console tells the page about itself.
        /// </summary>
        AdministrationModuleContext Context { get; set; }

        /// <summary>
        /// Called when the console takes the page in.
        /// </summary>
        void Register();

        /// <summary>
        /// Called when the console lets the page go.
        /// </summary>
        void Unregister();
    }
}
