/*
 * Response holding one page of downtime rows, plus statistics computed over every matching row
 * rather than just the page.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class DowntimesDataWithStatistics
{
    public required DowntimesDataWithTotalCount Downtimes { get; set; }

    public required DowntimesStatistics Statistics { get; set; }
}
