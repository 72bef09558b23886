using System;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// A source for drag and drop. After a successful move, the source removes the dragged data
    /// itself.
    /// </summary>
    internal interface IDragable
    {
        /// <summary>
        /// Data type which IDragable support
        /// </summary>
        Type DataType { get; }

        /// <summary>
        /// Remove the dragged data from the collection
        /// </summary>
        /// <param name="data"></param>
        void Remove(object data);
    }
}
