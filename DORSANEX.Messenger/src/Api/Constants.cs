/*
 * Fixed identifiers for the service: its short name, API route prefix, display name and a constant
 * Guid.
 */
using System.Runtime.InteropServices;

namespace DORSANEX.Messenger.Api;

public static class Constants
{
	public const string ServiceName = "Messenger";

	public const string ApiRootRoute = "api";
	
	public static string FullServiceName => "DORSANEX Messenger";

	public static readonly Guid Guid = new Guid("3fb14a2b-44a7-424e-97e3-2c123e0338e7");
}
