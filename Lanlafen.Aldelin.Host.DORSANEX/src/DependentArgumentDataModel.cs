/*
 * Pairs a snapshot identifier with an item name and has no logic of its own.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DependentArgumentDataModel
    {
        public Guid SnapshotIdentifier { get; set; }
        public string ItemName { get; set; }
    }
}
