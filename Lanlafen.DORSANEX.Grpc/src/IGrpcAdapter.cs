/*
 * Lets an implementing type hand its gRPC service definition to a server.
 */
using Grpc.Core;

namespace Lanlafen.DORSANEX.Grpc;

public interface IGrpcAdapter
{
  ServerServiceDefinition BindService();
}
