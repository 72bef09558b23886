using System;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// Each value is a separate bit so that AllowedDropPositions can combine them. For example,
    /// BeforeItem | AfterItem = 3 allows drops between items but not inside one. The type has no
    /// Flags attribute, so such combinations print as numbers.
    /// </summary>
    public enum DropPositions
    {
        BeforeItem  = 1,       // Between dropped item and previous item of the item being dropped to.
        AfterItem   = 2,       // Between dropped item and after item of the item being dropped to.
        InsideItem  = 4        // Inside the item being dropped to.
    }

    /// <summary>
    ///   Defines the interface through which we can drop data or view.
    /// </summary>
    internal interface IDropable
    {
        /// <summary>
        ///   Gets the accepting data type.  It has to be same as IDragable.DataType
        /// </summary>
        /// <value>The type of the data.</value>
        System.Type DataType { get; }

        /// <summary>
        ///   Gets the acceptable values for drop position.
        /// </summary>
        /// <value>The acceptable values for drop position.</value>
        DropPositions AllowedDropPositions { get; }

        /// <summary>
        ///   Drops an object.
        /// </summary>
        /// <param name = "data">The object that is dropped.</param>
        /// <param name="dropPosition">The position where the data is dropped.</param>
        /// <param name="switchToDroppedPage">True to switch to the dropped page.</param>
        void Drop(object data, DropPositions dropPosition, bool switchToDroppedPage = true);

        /// <summary>
        ///   Gets a value indicating whether this instance can accept the object.
        /// </summary>
        /// <param name = "data">target object.</param>
        /// <param name="dropPosition">The the mouse postion in the UI Element when drop action occured.</param>
        /// <returns>
        ///   <c>true</c> if this instance can accept the specified target object; otherwise, <c>false</c>.
        /// </returns>
        bool CanAccept(object data, DropPositions dropPosition);
    }
}
