/*
 * Extends the snapshot-with-driver model with an item name, and makes the id include that name.
 */
using System;

using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SnapshotItemWithSnapthotAndDriverModel : SnapshotWithDriverModel
    {
        public string ItemName { get; set; }

        public SnapshotItemWithSnapthotAndDriverModel(string driverName, Guid driverIdentifier, DorsanexDriverType dorsanexDriverType, string snapshotName, Guid snapshotIdentifier, string itemName) 
            : base(driverName, driverIdentifier, dorsanexDriverType, snapshotName, snapshotIdentifier)
        {
            // This replaces the base id by appending the item name to both Guid strings in their
            // 36-character form.
            Id = driverIdentifier.ToString() + snapshotIdentifier.ToString() + itemName;
            ItemName = itemName;
        }
    }
}
