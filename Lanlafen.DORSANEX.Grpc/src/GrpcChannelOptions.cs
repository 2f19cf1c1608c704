using Grpc.Core;

namespace Lanlafen.DORSANEX.Grpc;

/// <summary>
/// The options every channel and server of this library is built with: programs, zipped logs and
/// screen captures travel in one message, so the message size is not held to gRPC's 4 MB default.
/// </summary>
public static class GrpcChannelOptions
{
  public static IReadOnlyList<ChannelOption> DefaultOptions { get; } =
  [
    new ChannelOption(ChannelOptions.MaxSendMessageLength, int.MaxValue),
    new ChannelOption(ChannelOptions.MaxReceiveMessageLength, int.MaxValue),
  ];
}
