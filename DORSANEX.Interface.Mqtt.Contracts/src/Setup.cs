/*
 * Registers the MQTT interface gRPC client, paired with its mapping profile, in a service
 * collection that must not be null.
 */
using DORSANEX.Interface.Mqtt.Contracts.Client;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Grpc;

namespace DORSANEX.Interface.Mqtt.Contracts;

public static class Setup
{
	public static IServiceCollection AddMqttInterfaceClient(this IServiceCollection builder)
	{
		ArgumentNullException.ThrowIfNull(builder);
		return builder.AddGrpcClient<MqttInterfaceClient, MqttInterfaceGrpcMapProfile>();
	}
}
