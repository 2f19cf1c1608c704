using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Shared contract of all interface models; every member has a setter so the deserializer and
/// mapping code can fill any implementation the same way, and the enum and string forms of the type
/// should be kept in step.
/// </summary>
public interface IExternalInterfaceModel
{
    /// <summary>
    /// External interface name
    /// </summary>
    string Name { get; set; }
    
    /// <summary>
    /// Collector id
    /// </summary>
    long ServerId { get; set; }
    
    /// <summary>
    /// Collector name
    /// </summary>
    string ServerName { get; set; }
    
    /// <summary>
    /// Interface type
    /// </summary>
    DorsanexExternalInterfaceType DorsanexExternalInterfaceType { get; set; }
    
    /// <summary>
    /// External interface type as string
    /// </summary>
    string InterfaceType { get; set; }

    /// <summary>
    /// External interface is running
    /// </summary>
    bool IsRunning { get; set; }

    /// <summary>
    /// External interface is valid
    /// </summary>
    bool IsValid { get; set; }

    /// <summary>
    /// External interface is enabled
    /// </summary>
    bool Enabled { get; set; }
}
