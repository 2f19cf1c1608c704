/*
 * Holds a snapshot's name, its server and driver, and its configuration info for display.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SnapshotModel
    {
        public string Name { get; set; }

        public string ServerName { get; set; }

        public Guid DriverIdentifier { get; set; }

        public SnapshotConfigurationBaseInfo SnapshotConfigurationInfo { get; set; }
    }
}
