/*
 * Transport kinds for channel managers: Unknown (0) and Grpc (2).
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum ChannelType
{
    Unknown = 0,
    Grpc = 2,
}
