namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Interface model for the microservice settings.
  /// </summary>
  public interface IMicroserviceSettingModel : IModelWithId
  {
    /// <summary>
    /// Gets or sets the microservice name.
    /// </summary>
    /// <value>The name.</value>
    public string Name { get; set; }
    
    /// <summary>
    /// Gets or sets the microservice name from app configuration.
    /// </summary>
    /// <value>The name.</value>
    public string DisplayName { get; set; }
    
    /// <summary>
    /// Gets or sets the assembly version of a microservice host. 
    /// </summary>
    /// <value>Assembly version.</value>
    public string Version { get; set; }
    
    /// <summary>
    /// Gets or sets the microservice Unique identifier.
    /// </summary>
    /// <value>
    /// The unique identifier.
    /// </value>
    public Guid Guid { get; set; }
    
    /// <summary>
    /// Gets or sets the host.
    /// </summary>
    /// <value>The host.</value>
    public string Host { get; set; }
    
    /// <summary>
    /// Gets or sets the port.
    /// </summary>
    /// <value>The port.</value>
    public int Port { get; set; }
    
    /// <summary>
    /// Gets or sets the scheme.
    /// </summary>
    /// <value>
    /// The scheme.
    /// </value>
    public string Scheme { get; set; }

    /// <summary>
    /// Gets last synchronization time.
    /// </summary>
    public DateTimeOffset LastSynchronizationTime { get; set; }

    /// <summary>
    /// Gets the synchronization state.
    /// </summary>
    public MicroserviceSynchronizationState SynchronizationState { get; set; }
  }
}
