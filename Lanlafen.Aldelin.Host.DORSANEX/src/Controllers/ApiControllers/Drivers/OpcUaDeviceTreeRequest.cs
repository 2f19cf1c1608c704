/*
 * JSON body for GetDeviceKnownConfiguration. TemplateName selects the script, and an empty
 * InstanceName selects the unnamed overload.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers.Drivers;

public class OpcUaDeviceTreeRequest
{
    public string TemplateName { get; set; }
    public OpcUaEndpointDescriptor Endpoint { get; set; }
    public OpcUaUserIdentityConfig Identity { get; set; }
    public string InstanceName { get; set; }
}
