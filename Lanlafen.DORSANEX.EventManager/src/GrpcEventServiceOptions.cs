using System.ComponentModel.DataAnnotations;

namespace Lanlafen.DORSANEX.EventManager;

/// <summary>
/// Defines <see cref="GrpcEventService"/> options.
/// </summary>
public class GrpcEventServiceOptions
{
    /// <summary>
    /// Options position.
    /// </summary>
    public const string Position = "GrpcOptions";

    /// <summary>
    /// Default port.
    /// </summary>
    public const ushort DefaultPort = 45619;

    /// <summary>
    /// Gets or sets local address.
    /// </summary>
    public string Host { get; set; } = "0.0.0.0";

    /// <summary>
    /// Gets or sets port.
    /// </summary>
    public ushort Port { get; set; } = DefaultPort;
}
