/*
 * Five index values, Gray through Blank, numbered 0 to 4 in declaration order.
 */
namespace Seagull.Administration.Module.FileLocations.ValueConverters
{
    #region StateIndex Enum

    public enum StateIndex
    {
        Gray = 0,
        Green = 1,
        Yellow = 2,
        Red = 3,
        Blank = 4
    }

    #endregion // StateIndex Enum
}
