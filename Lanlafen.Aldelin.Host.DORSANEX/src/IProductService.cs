using System.Security;
using DORSANEX.Core.Grid;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Product service
  /// </summary>
  public interface IProductService
  {
    /// <summary>
    /// Creates a new version of the given product.
    /// </summary>
    ProductVersionViewModel AddNewVersion(long productId);

    /// <summary>
    /// Version cloning logic is similar to adding new version, but copies some data from an existing version to a new version. 
    /// </summary>
    /// <remarks>
    /// Cloning mechanics are as follows: copy all in-project version attributes, to a new draft version that should not be locked.
    /// Copy all COP links, from original product version.</remarks>
    /// <remarks>
    /// Attributes are used in Server DO1 and plan a priori analysis, these attributes are:
    /// NormalizedDuration, ProductionRate, DurationEvaluated, ProgramCycleTimeCommentary.
    /// </remarks>
    /// <param name="versionId">Product version version identifier.</param>
    /// <returns>Product version data.</returns>
    ProductVersionViewModel CloneVersion(long versionId);

    /// <summary>
    /// Activate and deactivate change the status of a version and return the updated version.
    /// </summary>
    ProductVersionViewModel ActivateVersion(long versionId);

    ProductVersionViewModel DeactivateVersion(long versionId);

    /// <summary>
    /// Returns all versions of the product.
    /// </summary>
    ProductVersionViewModel[] GetVersions(long productId);

    /// <summary>
    /// Grid of products for the requested page, sort and filter.
    /// </summary>
    GridRequestResult<ProductGridModel> GetGrid(GridRequestOptions gridRequestOptions);
  }
}
