using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Represents microservice routes.
  /// </summary>
  public interface IMicroserviceRouteSettingModel : IModelWithId
  {
    /// <summary>
    /// Route for proxying outgoing requests (from this host to microservice).
    /// </summary>
    public string OutgoingRoute { get; set; }

    /// <summary>
    /// Route that is handled on the microservice side.
    /// </summary>
    public string IncomingRoute { get; set; }
    
    /// <summary>
    /// Enables websockets proxying for route.
    /// </summary>
    /// <remarks>If disabled, incoming websockets requests will be ignored.</remarks>
    public bool IsSocket { get; set; }

    /// <summary>
    /// Http methods, for which proxying is enabled for this route.
    /// </summary>
    public MicroserviceHttpMethod HttpMethods { get; set; }

    /// <summary>
    /// Identifier of a parent setting object.
    /// </summary>
    public long ParentSettingId { get; set; }
  }
}
