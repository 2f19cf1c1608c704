/*
 * Full definition of one configuration: name, run and stop flags, polling interval, start point,
 * storage id, optional delay rule, and its equipment and its basic and derived value descriptions.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

public class Configuration : IIdContainer
{
    public long Id { get; set; }
    public required string Name { get; set; }
    public bool RunOnStartup { get; set; }
    public bool IsStopped { get; set; }
    public TimeSpan PollingInterval { get; set; }
    public DateTimeOffset StartPoint { get; set; }
    public long StorageId { get; set; }
    public string? DelayRule { get; set; }
    /// <summary>
    /// The three collections start empty, so they are non-null unless set to null.
    /// </summary>
    public IEnumerable<IdContainer> Equipment { get; set; } = [];
    public IEnumerable<BasicValueDescription> BasicValues { get; set; } = [];
    public IEnumerable<ValueDescription> DerivedValues { get; set; } = [];
}
