using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Microservice input model
  /// </summary>
  public interface IMicroserviceSettingInputModel : IIdContainer
  {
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
  }
}
