/*
 * Reads, lists, creates and deletes saved grid profiles. Listing and the grid query are scoped by
 * a grid key, and the grid query is shaped by request options.
 */
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IGridProfileService
{
    GridProfileModel Get(long id);
    GridProfileBaseModel[] GetList(string gridKey);
    GridRequestResult<GridProfileGridModel> GetGrid(string gridKey, GridRequestOptions options);
    GridProfileBaseModel Create(GridProfileInputModel model);
    void Delete(long id);
}
