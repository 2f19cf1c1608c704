/*
 * ASP.NET Core controller that exposes OPC UA driver operations for a named server over HTTP.
 * Every action resolves a channel manager through serverManager.GetChannelManager(serverName) and
 * forwards to it, so the controller keeps no state beyond that injected manager. The actions come
 * in two families: ones that target an existing driver by driverId, and ones that target a raw
 * OpcUaEndpointDescriptor. The device-configuration actions first get a device tree script, either
 * from an uploaded file or from a template name via DriverKnowledgeBaseService. They then pass it
 * to the channel manager and convert the returned DriverDevice tree into OpcUaDeviceInfo through
 * the two recursive Map overloads.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers.Drivers;

/// <summary>
/// Most actions declare their own templates starting with "/", which ASP.NET Core treats as
/// absolute and does not combine with this class-level route; only the bare [HttpGet] actions
/// inherit it.
/// </summary>
[Demand(DORSANEXPermission.ManageDrivers)]
[Route("/api/server/{serverName}/opcUa/[action]")]
public class OpcUaController : Controller
{
    /// <summary>
    /// Injected once per controller instance and used by every action to reach the per-server
    /// channel manager.
    /// </summary>
    private readonly ServerManager serverManager;

    public OpcUaController(ServerManager serverManager)
    {
        this.serverManager = serverManager;
    }

    /// <summary>
    /// serverName and driverId bind from the matching route segments by name, with no explicit
    /// binding attributes.
    /// </summary>
    [HttpPost("/api/server/{serverName}/opcUa/[action]/{driverId}")]
    public string[] GetProgramDownloadFields(string serverName, Guid driverId)
    {
        return serverManager.GetChannelManager(serverName).GetOpcUaProgramDownloadFields(driverId);
    }

    [HttpPost("/api/server/{serverName}/opcUa/[action]/{driverId}")]
    public string[] GetProgramUploadFields(string serverName, Guid driverId)
    {
        return serverManager.GetChannelManager(serverName).GetOpcUaProgramUploadFields(driverId);
    }

    /// <summary>
    /// Despite being a POST, the endpoint is bound from the query string; only its SourceUri and
    /// Name are forwarded.
    /// </summary>
    [HttpPost("/api/server/{serverName}/opcUa/[action]")]
    public ActionResult<OpcUaUserTokenPolicy[]> GetAvailableSecurityPolicies(
        [FromRoute] string serverName,
        [FromQuery] OpcUaEndpointDescriptor endpoint
    ){
        return serverManager.GetChannelManager(serverName).GetAvailableOpcUaUserTokenPolicies(endpoint.SourceUri, endpoint.Name) ;
    }

    [HttpPost("/api/server/{serverName}/opcUa/[action]")]
    public async Task<ActionResult<OpcUaDeviceInfo>> GetDeviceConfiguration(
        [FromRoute] string serverName
        ){
        // The request is multipart form data, so the uploaded file and the endpoint, identity and
        // instanceName fields all come from the same form.
        var file = await ControllerUtils.GetUploadedFileAsync(Request);
        // The endpoint and identity fields arrive as JSON text inside form fields and are
        // deserialized by hand, because the form is read directly rather than model-bound.
        var endpoint = JsonConvert.DeserializeObject<OpcUaEndpointDescriptor>((string) Request.Form["endpoint"]);
        var identity = JsonConvert.DeserializeObject<OpcUaUserIdentityConfig>((string) Request.Form["identity"]);
        // FirstOrDefault yields null when the field is absent, which the check below treats the
        // same as an empty instance name.
        var instanceName = Request.Form["instanceName"].FirstOrDefault();
        var channelManager = serverManager.GetChannelManager(serverName);

        // For example, an empty or missing instanceName picks the three-argument overload, while
        // instanceName "Plant1" picks the overload that also takes the instance name; either
        // result is converted by Map.
        OpcUaDeviceInfo deviceInfo = Map(string.IsNullOrEmpty(instanceName)
            ? channelManager.GetOpcUaDeviceConfiguration(endpoint, identity, file.Data)
            : channelManager.GetOpcUaDeviceConfiguration(endpoint, identity, instanceName, file.Data));

        return deviceInfo;
    }

    [HttpPost("/api/server/{serverName}/opcUa/[action]")]
    public ActionResult<OpcUaDeviceInfo> GetDeviceKnownConfiguration(
        [FromRoute] string serverName,
        [FromBody] OpcUaDeviceTreeRequest opcUaDeviceTreeRequest

        )
    {
        // Same flow as GetDeviceConfiguration, but the script is looked up by template name and
        // the whole request arrives as a JSON body instead of a form.
        string deviceTreeScript = DriverKnowledgeBaseService.GetDeviceTreeScript(opcUaDeviceTreeRequest.TemplateName);
        var channelManager = serverManager.GetChannelManager(serverName);

        OpcUaDeviceInfo deviceInfo = Map(string.IsNullOrEmpty(opcUaDeviceTreeRequest.InstanceName)
            ? channelManager.GetOpcUaDeviceConfiguration(
                opcUaDeviceTreeRequest.Endpoint,
                opcUaDeviceTreeRequest.Identity,
                deviceTreeScript)
            : channelManager.GetOpcUaDeviceConfiguration(
                opcUaDeviceTreeRequest.Endpoint,
                opcUaDeviceTreeRequest.Identity,
                opcUaDeviceTreeRequest.InstanceName,
                deviceTreeScript));

        return deviceInfo;
    }

    /// <summary>
    /// Shared by the two FromDriver actions. Unlike the endpoint variants, it tests with
    /// IsNullOrWhiteSpace, so an instance name of "  " also selects the overload without an
    /// instance name.
    /// </summary>
    private OpcUaDeviceInfo GetDeviceTreeFromDriver(string serverName, Guid driverId, string instanceName, string data)
    {
        
        var channelManager = serverManager.GetChannelManager(serverName);

        OpcUaDeviceInfo deviceInfo = Map(string.IsNullOrWhiteSpace(instanceName)
            ? channelManager.GetOpcUaDeviceConfigurationFromDriver(driverId, data)
            : channelManager.GetOpcUaDeviceConfigurationFromDriver(driverId, instanceName, data));

        return deviceInfo;
    }

    [HttpPost("/api/server/{serverName}/opcUa/[action]/{driverId}")]
    public async Task<ActionResult<OpcUaDeviceInfo>> GetDeviceConfigurationFromDriver(
        string serverName,
        Guid driverId,
        [FromForm] string instanceName,
        IFormFile? file)
    {
        // Binding errors, such as a driverId that is not a GUID, return 400 with the model state
        // before any script is read.
        if (!this.ModelState.IsValid)
        {
            return this.BadRequest(this.ModelState);
        }
        // The file is optional, so it may be null when passed to the script loader.
        string data = await DriverKnowledgeBaseService.GetDeviceTreeScriptAsync(file);

        return GetDeviceTreeFromDriver(serverName, driverId, instanceName, data);
    }

    [HttpPost("/api/server/{serverName}/opcUa/[action]/{driverId}")]
    public ActionResult<OpcUaDeviceInfo> GetDeviceKnownConfigurationFromDriver(
        string serverName,
        Guid driverId,
        [FromForm] string templateName,
        [FromForm] string instanceName)
    {
        if (!this.ModelState.IsValid)
        {
            return this.BadRequest(this.ModelState);
        }
        string deviceTreeScript = DriverKnowledgeBaseService.GetDeviceTreeScript(templateName);
        
        return GetDeviceTreeFromDriver(serverName, driverId, instanceName, deviceTreeScript);
    }
    /// <summary>
    /// With no template, this action inherits the class route, giving
    /// /api/server/{serverName}/opcUa/GetEndpoints.
    /// </summary>
    [HttpGet]
    public ActionResult<OpcUaEndpointDescriptor[]> GetEndpoints(
        [FromRoute] string serverName,
        [FromQuery] OpcUaEndpointsQuery query)
    {
        if (!this.ModelState.IsValid)
        {
            return this.BadRequest(this.ModelState);
        }
        return this.serverManager.GetChannelManager(serverName).GetOpcUaEndpoints(query);
    }
    
    [HttpGet]
    public OpcUaEndpointDescriptor[] GetOpcUaEndpointsByUri([FromRoute] string serverName, [FromQuery] string discoveryUri)
    {
        if (!this.ModelState.IsValid)
        {
            // The return type is a plain array rather than an ActionResult, so invalid input
            // cannot become a BadRequest and is raised as an exception, with the errors joined by
            // newlines.
            throw new Exception(string.Join('\n', this.ModelState.Values.SelectMany(v=>v.Errors)));
        }
        return this.serverManager.GetChannelManager(serverName).GetOpcUaEndpointsByUri(discoveryUri);
    }

    [HttpPost("/api/server/{serverName}/opcUa/[action]")]
    public void SetOpcUaDriverEndpoint([FromRoute] string serverName, [FromBody] OpcUaSetDriverEndpointQuery query)
    {
        if (!this.ModelState.IsValid)
        {
            throw new Exception(string.Join('\n', this.ModelState.Values.SelectMany(v=>v.Errors)));
        }
        this.serverManager.GetChannelManager(serverName).SetOpcUaDriverEndpoint(query);
    }
    /// <summary>
    /// The two Browse overloads are told apart by route: this one takes driverId as a path segment,
    /// while the other has no driverId and reads an endpoint from the query.
    /// </summary>
    [HttpPost("/api/server/{serverName}/opcUa/{driverId}/[action]")]
    public ActionResult<OpcUaNodeDescriptor[]> Browse([FromRoute] string serverName,[FromRoute] Guid driverId, [FromBody] string route)
    {
        if (!this.ModelState.IsValid)
        {
            return this.BadRequest(this.ModelState);
        }
        // The channel manager's result is cast explicitly, so an object of any other runtime type
        // would throw InvalidCastException instead of returning nodes.
        return ((OpcUaDriverStructureInfo) this.serverManager.GetChannelManager(serverName).Browse(driverId, route)).Nodes;
    }
    
    [HttpGet("/api/server/{serverName}/opcUa/{driverId}/[action]/{nodeId}")]
    public ActionResult<OpcUaNodeDescriptor[]> GetRouteToNode([FromRoute] string serverName,[FromRoute] Guid driverId, [FromRoute] string nodeId)
    {
        if (!this.ModelState.IsValid)
        {
            return this.BadRequest(this.ModelState);
        }
        return ((OpcUaDriverStructureInfo) this.serverManager.GetChannelManager(serverName).GetPathToNodeFromOpcUaDriver(driverId, nodeId)).Nodes;
    }

    /// <summary>
    /// Targets a server endpoint directly rather than a configured driver; the node route is a JSON
    /// string in the body.
    /// </summary>
    [HttpPost("/api/server/{serverName}/opcUa/[action]")]
    public ActionResult<OpcUaNodeDescriptor[]> Browse([FromRoute] string serverName,
        [FromQuery] OpcUaEndpointDescriptor endpoint , [FromBody] string route)
    {
        if (!this.ModelState.IsValid)
        {
            return this.BadRequest(this.ModelState);
        }
        return ((OpcUaDriverStructureInfo) this.serverManager.GetChannelManager(serverName).BrowseOpcUaFromEndpoint(endpoint, route)).Nodes;
    }
    
    [HttpGet("/api/server/{serverName}/opcUa/{driverId}/[action]")]
    public ActionResult<OpcUaNodeDescriptor[]> BrowseRoot([FromRoute] string serverName,[FromRoute] Guid driverId)
    {
        if (!this.ModelState.IsValid)
        {
            return this.BadRequest(this.ModelState);
        }
        // The root variants browse by passing an empty route to the same call the route-based
        // Browse uses.
        return ((OpcUaDriverStructureInfo) this.serverManager.GetChannelManager(serverName).Browse(driverId, string.Empty)).Nodes;
    }
    
    [HttpGet("/api/server/{serverName}/opcUa/[action]")]
    public ActionResult<OpcUaNodeDescriptor[]> BrowseRoot([FromRoute] string serverName, [FromQuery] OpcUaEndpointDescriptor endpoint)
    {
        if (!this.ModelState.IsValid)
        {
            return this.BadRequest(this.ModelState);
        }
        return ((OpcUaDriverStructureInfo) this.serverManager.GetChannelManager(serverName).BrowseOpcUaFromEndpoint(endpoint, string.Empty)).Nodes;
    }

    /// <summary>
    /// indexRange defaults to an empty string when the query omits it and travels with the route
    /// inside one OpcUaNodeQuery.
    /// </summary>
    [HttpPost("/api/server/{serverName}/opcUa/{driverId}/[action]")]
    public ActionResult<OpcUaNodeAttribute[]> Read([FromRoute] string serverName,[FromRoute] Guid driverId, [FromBody] string route, [FromQuery] string indexRange = "")
    {
        if (!this.ModelState.IsValid)
        {
            return this.BadRequest(this.ModelState);
        }
        return this.serverManager.GetChannelManager(serverName).ReadOpcUaNodeFromDriver(driverId,
            new OpcUaNodeQuery(route, indexRange));
    }
    
    
    /// <summary>
    /// This uses a fixed "upgradeLicense" segment rather than [action]. The body is a JSON string
    /// holding base64 license data, and Convert.FromBase64String throws FormatException if it is
    /// not valid base64.
    /// </summary>
    [HttpPost("/api/server/{serverName}/opcUa/upgradeLicense/{driverId}/")]
    public OpcUaLicenseCommunicationStatus UpgradeLicense(
        [FromRoute] string serverName,
        [FromRoute] Guid driverId,
        [FromBody] string licenseDataBase64)
    {
        if (!this.ModelState.IsValid)
        {
            throw new Exception(string.Join('\n', this.ModelState.Values.SelectMany(v=>v.Errors)));
        }
        return this.serverManager.GetChannelManager(serverName).UpgradeOpcUaDriverLicense(driverId, Convert.FromBase64String(licenseDataBase64));
    }
    /// <summary>
    /// Like UpgradeLicense, it returns a plain type, so invalid model state is raised as an
    /// exception.
    /// </summary>
    [HttpGet("/api/server/{serverName}/opcUa/getLicenseInfo/{driverId}/")]
    public OpcUaDriverLicenseInfo GetLicenseInfo(
        [FromRoute] string serverName,
        [FromRoute] Guid driverId)
    {
        if (!this.ModelState.IsValid)
        {
            throw new Exception(string.Join('\n', this.ModelState.Values.SelectMany(v=>v.Errors)));
        }
        return this.serverManager.GetChannelManager(serverName).GetOpcUaDriverLicenseInfo(driverId);
    }

    /// <summary>
    /// Endpoint counterpart of the driver-based Read; it builds the same OpcUaNodeQuery but reads
    /// through the endpoint instead of a driver.
    /// </summary>
    [HttpPost("/api/server/{serverName}/opcUa/[action]")]
    public ActionResult<OpcUaNodeAttribute[]> Read([FromRoute] string serverName,
        [FromQuery] OpcUaEndpointDescriptor endpoint, [FromBody] string route, [FromQuery] string indexRange = "")
    {
        if (!this.ModelState.IsValid)
        {
            return this.BadRequest(this.ModelState);
        }
        return this.serverManager.GetChannelManager(serverName).ReadOpcUaNodeFromEndpoint(endpoint,
            new OpcUaNodeQuery(route, indexRange));
    }

    /// <summary>
    /// Recursively converts a DriverDevice tree, mapping Identifier to Number. Because ?.
    /// short-circuits the whole Select/ToArray chain, null Attributes or Children become empty
    /// arrays, so callers never see null collections.
    /// </summary>
    private static OpcUaDeviceInfo Map(DriverDevice device)
    {
        return new()
        {
            Name = device.Name,
            Number = device.Identifier,
            Class = device.Class,
            Attributes = device.Attributes
                ?.Select(Map)
                .ToArray()
            ?? [],
            Children = device.Children
                ?.Select(Map)
                .ToArray()
            ?? []
        };
    }

    /// <summary>
    /// Flattens each attribute value to text while keeping its original type code. For example, the
    /// int 5 becomes "5" with TypeCode.Int32, and a null value becomes null with TypeCode.Empty.
    /// Convert.ChangeType formats using the current culture and throws for values that do not
    /// implement IConvertible.
    /// </summary>
    private static OpcUaDeviceAttributeInfo Map(Lanlafen.DORSANEX.Contracts.DeviceAttribute attr)
    {
        return new ()
        {
            Name = attr.Name,
            Value = attr.Value != null
                ? (string) Convert.ChangeType(attr.Value, TypeCode.String)
                : null,
            ValueType = attr.Value != null
                ? Type.GetTypeCode(attr.Value.GetType())
                : TypeCode.Empty,
        };
    }
}
