/*
 * Describes a value: required Name, Content and Metadata, a Save flag that starts true, and an
 * optional owning configuration reference.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

using System.Diagnostics.CodeAnalysis;

public class ValueDescription : IIdContainer
{
    public long Id { get; set; }
    public required string Name { get; set; }
    public bool Save { get; set; } = true;
    public IdContainer? OwnedConfiguration { get; set; }
    public required string Content { get; set; }
    public required ValueMetadata Metadata { get; set; }
}
