using System;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Request filter for journal pages: container ids, a required time range and grid paging and sort
/// options.
/// </summary>
public class JournalFilter
{
    /// <summary>
    /// Identifiers of the containers (usually equipment groups, departments or workshops)
    /// by which data has to be filtered
    /// </summary>
    public long[] ItemIds { get; set; }

    /// <summary>
    /// Date and time of the start of the period to filter events.
    /// </summary>
    public required DateTimeOffset DateTimeFrom { get; set; }

    /// <summary>
    /// Date and time of the end of the period to filter events.
    /// </summary>
    public required DateTimeOffset DateTimeUntil { get; set; }

    /// <summary>
    /// Parameters for the grid data selection (skip, take, sort).
    /// </summary>
    public GridRequestOptions GridOptions { get; set; }
}
