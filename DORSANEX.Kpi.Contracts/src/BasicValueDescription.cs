/*
 * Same members as ValueDescription plus a polling interval; Save starts true, and Name, Content
 * and Metadata must be set when the object is created.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

using System.Diagnostics.CodeAnalysis;

public class BasicValueDescription : IIdContainer
{
    public long Id { get; set; }
    public required string Name { get; set; }
    public bool Save { get; set; } = true;
    public TimeSpan PollingInterval { get; set; }
    public IdContainer? OwnedConfiguration { get; set; }
    public required string Content { get; set; }
    public required ValueMetadata Metadata { get; set; }
}
