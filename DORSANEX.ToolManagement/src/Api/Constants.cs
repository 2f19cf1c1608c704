/*
 * Holds the service name, API route root and a fixed identifier; FullServiceName builds the
 * prefixed name on each read.
 */
using DORSANEX.Core.Microservice;

namespace DORSANEX.ToolManagement.Api;

public static class Constants
{
	public const string ServiceName = "ToolManagement";
	public const string ApiRootRoute = "api";
	public static string FullServiceName => $"DORSANEX {ServiceName}";

	public static readonly Guid Guid = new("93CE6A2C-4CC2-46FD-93E3-8C6EDAA8C28F");
}
