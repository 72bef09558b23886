/*
 * Keeps drop markers indexed by their Guid Key; adding two markers with the same key throws.
 */
using System;
using System.Collections.ObjectModel;

namespace ScintillaNET
{
    public class DropMarkerList : KeyedCollection<Guid, DropMarker>
    {
        protected override Guid GetKeyForItem(DropMarker item)
        {
            return item.Key;
        }
    }
}
