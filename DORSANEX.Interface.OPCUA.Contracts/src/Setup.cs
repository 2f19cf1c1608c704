namespace DORSANEX.Interface.OPCUA.Contracts;

using DORSANEX.Interface.OPCUA.Contracts.Client;
using Lanlafen.DORSANEX.Grpc;
using Microsoft.Extensions.DependencyInjection;

public static class Setup
{
	/// <summary>
	/// Registers the OPC UA interface gRPC client together with the profile it maps with, as the MQTT
	/// and Kafka interfaces register theirs.
	/// </summary>
	public static IServiceCollection AddOpcUaInterfaceClient(this IServiceCollection builder)
	{
		ArgumentNullException.ThrowIfNull(builder);
		return builder.AddGrpcClient<OpcUaInterfaceClient, OpcUaInterfaceGrpcMapProfile>();
	}
}
