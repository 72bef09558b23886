namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    ///   Defines the interface that used to Drag data or view.
    /// </summary>
    internal interface IDragable
    {
        /// <summary>
        ///   Gets the accepting data type.  It has to be same as IDropable.DataType
        /// </summary>
        /// <value>The type of the data.</value>
        System.Type DataType { get; }

        /// <summary>
        ///   Removes the specified data.
        /// </summary>
        /// <param name = "data">The data.</param>
        void Remove(object data);

        /// <summary>
        /// Gets a value that decides whether drag drop can start or not.
        /// </summary>
        /// <value><c>true</c> if this instance can drag; otherwise, <c>false</c>.</value>
        bool CanDrag { get; }
    }
}
