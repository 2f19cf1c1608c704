/*
 * Keeps only the name and identifier from a snapshot configuration.
 */
using Lanlafen.DORSANEX.Contracts;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class SnapshotShortInfoModel
{
    public SnapshotShortInfoModel(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
    {
        Name = snapshotConfigurationInfo.Name;
        SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
    }
    public string Name { get; set; }
    public Guid SnapshotIdentifier { get; set; }
}
