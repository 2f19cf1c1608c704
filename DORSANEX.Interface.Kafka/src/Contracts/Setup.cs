/*
 * Extension method that passes the Kafka interface client type and its DTO-to-Grpc map profile to
 * AddGrpcClient on a service collection.
 */
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Grpc;

namespace DORSANEX.Interface.Kafka.Contracts;

public static class Setup
{
	public static IServiceCollection AddKafkaInterfaceClient(this IServiceCollection builder)
	{
		// A null collection throws here before anything is registered.
		ArgumentNullException.ThrowIfNull(builder);
		return builder.AddGrpcClient<Client.KafkaInterfaceClient, KafkaInterfaceGrpcMapProfile>();
	}
}
