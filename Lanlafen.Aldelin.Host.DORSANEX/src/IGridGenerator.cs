/*
 * Produces a grid's records and its total count from the same request options, in separate calls.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IGridGenerator
{
    object GetRecords(GridRequestOptionsWithParameters gridOptions);
    int GetTotalCount(GridRequestOptionsWithParameters gridOptions);
}
