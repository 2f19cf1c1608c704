/*
 * Flattens a driver and one of its snapshots into a single display row. It keys the row by both
 * identifiers and stores the driver type as text.
 */
using System;

using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Snapshot with driver Model implementation class
    /// </summary>
    public class SnapshotWithDriverModel
    {
        public string Id { get; set;  }

        public string DriverName { get; set; }

        public Guid DriverIdentifier { get; set; }

        public string SnapshotName { get; set; }

        public Guid SnapshotIdentifier { get; set; }

        public string DriverType { get; set; }

        public SnapshotWithDriverModel(string driverName, Guid driverIdentifier, DorsanexDriverType dorsanexDriverType, string snapshotName, Guid snapshotIdentifier)
        {
            // The two default-format Guid strings are joined with no separator, giving 72
            // characters that are unique for each driver and snapshot pair.
            Id = driverIdentifier.ToString() + snapshotIdentifier.ToString();
            DriverName = driverName;
            DriverIdentifier = driverIdentifier;
            SnapshotName = snapshotName;
            SnapshotIdentifier = snapshotIdentifier;
            // Stores the enum member name rather than its numeric value.
            DriverType = dorsanexDriverType.ToString();
        }
    }
}
