namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Provide data about products and control programs for DORSANEX web
  /// Also this service provide products and control programs valid when equipment started cycle
  /// </summary>
  public interface IProductionDataService
  {
    /// <summary>
    /// Returns possible product versions based on provided control program version.
    /// Returns empty collection if:
    /// 1. controlProgramVersion is null;
    /// 2. For controlProgramVersion there are no links to product versions.
    /// </summary>
    /// <returns></returns>
    ProductVersion[] GetPossibleProductVersions(VersionOfControlProgram controlProgramVersion);

    /// <summary>
    /// Returns possible control programs based on provided equipment id and product version.
    /// </summary>
    /// <returns></returns>
    ReferenceBookOfControlPrograms[] GetPossibleControlPrograms(long equipmentId, ProductVersion productVersion);

    /// <summary>
    /// Get all product versions which can be linked from control programs for specific equipment 
    /// </summary>
    /// <param name="equipmentId">Equipment identifier</param>
    ProductVersion[] GetPossibleProductVersions(long equipmentId);

    /// <summary>
    /// Get all products which can be linked from control programs for specific equipment 
    /// </summary>
    /// <param name="equipmentId">Equipment identifier</param>
    ReferenceBookOfProducts[] GetPossibleProducts(long equipmentId);

    /// <summary>
    /// Get all control programs versions which can be linked from control programs for specific equipment 
    /// </summary>
    /// <param name="equipmentId">Equipment identifier</param>
    VersionOfControlProgram[] GetPossibleControlProgramVersions(long equipmentId);

    /// <summary>
    /// Returns possible control programs based on provided equipment id.
    /// </summary>
    /// <returns></returns>
    ReferenceBookOfControlPrograms[] GetPossibleControlPrograms(long equipmentId);

    /// <summary>
    /// Get products and control programs versions which was valid at specific time for specific equipment 
    /// </summary>
    /// <param name="equipmentId">Equipment identifier</param>
    /// <param name="currentTime">Filter time</param>
    ProductAndControlProgram[] GetPossibleProductAndControlProgram(long equipmentId, DateTimeOffset? currentTime = null);
  }
}
