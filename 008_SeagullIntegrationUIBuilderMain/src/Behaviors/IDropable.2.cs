using System;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// The values are single bits, so allowed positions can be combined. For example,
    /// BeforeItem|AfterItem is 3.
    /// </summary>
    public enum DropPositions
    {
        BeforeItem = 1,
        AfterItem = 2,
        InsideItem = 4
    }

    /// <summary>
    /// A drop target. Drop should be called only for data that CanAccept approves and only at a
    /// position within AllowedDropPositions.
    /// </summary>
    internal interface IDropable
    {
        /// <summary>
        /// Data type which IDropable support
        /// </summary>
        Type DataType { get; }

        /// <summary>
        /// The positions which are allowed to drop items
        /// </summary>
        DropPositions AllowedDropPositions { get; }

        /// <summary>
        /// Drop dragged data into collection
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dropPosition"></param>
        void Drop(object data, DropPositions dropPosition);

        /// <summary>
        /// Whether the type of data can be accepted
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        bool CanAccept(object data);
    }
}
