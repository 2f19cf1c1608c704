/*
 * Keeps per-work-center data in a context storage cell whose id is the work center id as text.
 * Type-keyed objects are stored as JSON under TypeBasedProps, and a free-form JSON subtree under
 * customData. GetOrAddProp reads a type's entry or builds it with the factory and writes it back,
 * and InvalidateProp deletes the entry so the next read rebuilds it. Unexpected storage outcomes
 * are logged or mapped to HTTP status codes.
 */
using System;
using System.Linq;
using System.Net;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.DORSANEX.RealtimeContext.ContextStorage;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.Host.WorkCenterContext;

public partial class WorkCenterContextService : IWorkCenterContextService
{
  private const string CustomDataPath = "customData";
  private const string PropsRoot = "TypeBasedProps";
  private readonly IContextStorageService contextStorageService;
  private readonly ILogger logger;

  /// <summary>
  /// string.Intern returns one shared instance per distinct text, so work center 42 always yields
  /// the same "42" string object.
  /// </summary>
  private static string BuildCellId(long workCenterId) =>
    string.Intern(workCenterId.ToString());

  public T GetOrAddProp<T>(long workCenterId, Func<T> factory)
    where T : class
  {
    var cellId = BuildCellId(workCenterId);
    var createOutcome =
      contextStorageService.CreateContext(cellId, null, null);

    // CellAlreadyExists is normal on every call after the first. Any other failure skips the cache and
    // returns a fresh, unstored value.
    if (Outcome.Success != createOutcome && Outcome.CellAlreadyExists != createOutcome) {
      logger.LogError(
        "Unexpected try create RTContext outcome: {outcome}", createOutcome);
      return factory();
    }

    // Each type gets its own node named by its full type name, e.g.
    // TypeBasedProps/My.Namespace.Settings.
    var propPath = $"{PropsRoot}/{typeof(T).FullName}";
    var getOutcome =
      contextStorageService.GetSubtree(cellId, propPath, out var propJson);

    if (Outcome.Success == getOutcome) {
      try {
        return
          JsonConvert.DeserializeObject<T>(propJson)
          ?? throw new Exception("Following JSON deserialized to NULL value: " + propJson);
      }
      catch (Exception e) {
        logger.LogError(e, "Failed to deserialize {name} from RTContext", typeof(T).Name);
        // A stored value that fails to deserialize, or that deserializes to null, is treated like
        // a missing entry, so the factory result below overwrites it.
        getOutcome = Outcome.FindNodeNeedNext;
      }
    }

    // FindNodeNeedNext is the expected not-found outcome; any other outcome is logged but still
    // falls through to building a new value.
    if (getOutcome != Outcome.FindNodeNeedNext) {
      logger.LogError(
        "Unexpected try get from RTContext/{propPath} getOutcome: {getOutcome}", propPath, getOutcome);
    }

    var prop = factory();
    var postOutcome =
      contextStorageService.PostSubtree(cellId, JsonConvert.SerializeObject(prop), propPath, out var warnings);

    // A failed post is only logged; the caller still gets the freshly built value.
    if (postOutcome != Outcome.Success) {
      logger.LogError("Unexpected try post to RTContext/{propPath} postOutcome: {postOutcome} with warnings: {warnings}",
        propPath, postOutcome, string.Join(',', warnings.Select(warning => warning.ToString())));
    }

    return prop;
  }

  public void InvalidateProp<T>(long workCenterId)
    where T : class
  {
    var cellId = BuildCellId(workCenterId);
    // Triple-dollar interpolation keeps single braces literal, giving e.g.
    // {"TypeBasedProps":{"My.Namespace.Settings":null}} to name the one node to delete.
    var delPropJson = $$$"""{"{{{PropsRoot}}}":{"{{{typeof(T).FullName}}}":null}}""";
    var deleteOutcome = contextStorageService.DeleteSubtree(cellId, delPropJson, null, out _);

    // A missing entry means it is already invalidated, so FindNodeNeedNext is not logged.
    if (deleteOutcome != Outcome.Success && deleteOutcome != Outcome.FindNodeNeedNext) {
      logger.LogError("Unexpected try delete from RTContext: {delPropJson} deleteOutcome: {deleteOutcome}",
        delPropJson, deleteOutcome);
    }
  }

  public object? GetCustomData(long workCenterId)
  {
    var cellId = BuildCellId(workCenterId);
    var getOutcome = contextStorageService.GetSubtree(cellId, CustomDataPath, out var customDataJson);

    // Any outcome other than Success, including a missing node, yields null.
    return getOutcome != Outcome.Success
      ? null
      : customDataJson;
  }

  public HttpStatusCode UpdateWorkCenterCustomData(
    long workCenterId, string customDataJson, out MergeRuleViolation[] warnings)
  {
    warnings = [];
    var cellId = BuildCellId(workCenterId);
    var createOutcome = contextStorageService.CreateContext(cellId, customDataJson, CustomDataPath);

    // If the cell did not exist, creating it with the JSON at customData completes the update. Any
    // other outcome except CellAlreadyExists is also returned directly as a status code.
    if (createOutcome != Outcome.CellAlreadyExists) {
      return createOutcome.OutcomeToStatusCode();
    }

    var delCustomDataNullOutcome = contextStorageService
      .DeleteSubtree(cellId, string.Intern($$"""{"{{CustomDataPath}}":null}"""), null, out _);

    // Success or not-found from deleting the customData node lets the put go ahead. Any other
    // delete outcome becomes the result, and the data is not written. warnings stays empty unless
    // PutSubtree runs.
    bool customDataWasNullBefore = delCustomDataNullOutcome switch {
      Outcome.Success or Outcome.FindNodeNeedNext => true,
      _ => false
    };

    var updateCustomDataOutcome = customDataWasNullBefore
      ? contextStorageService.PutSubtree(cellId, customDataJson, CustomDataPath, out warnings)
      : delCustomDataNullOutcome;

    return updateCustomDataOutcome.OutcomeToStatusCode();
  }

  public WorkCenterContextService(
    IContextStorageService contextStorageService, ILogger<WorkCenterContextService> logger)
  {
    this.contextStorageService = contextStorageService;
    this.logger = logger;
  }
}
