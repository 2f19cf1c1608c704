using System.Net.Http;
using System.Threading.Tasks;
using DORSANEX.VNC.Models;
using DORSANEX.VNC.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DORSANEX.VNC.Controllers;

[Route("web")]
public class RemoteController: Controller
{
  private readonly IConfiguration      _vncConfig;
  private readonly WebSocketService    _webSocketService;
  private readonly VncSettingsService  _vncSettingsService;

  private static readonly JsonSerializerSettings _jsonSerializer = new JsonSerializerSettings()
  {
    ContractResolver = new DefaultContractResolver
    {
      NamingStrategy = new CamelCaseNamingStrategy()
    },
    Formatting = Formatting.Indented
  };

  public RemoteController(WebSocketService webSocketService, IConfiguration configuration, VncSettingsService vncSettingsService)
  {
    _vncConfig = configuration.GetSection("Vnc");
    _webSocketService = webSocketService;
    _vncSettingsService = vncSettingsService;
  }

  [HttpGet("view/{equipmentId}")]
  public async Task<IActionResult> ViewRemote(long equipmentId)
  {
    // Connection details come from the gateway, authenticated with the caller's own cookies.
    VncInfo vncInfo = null;

    using (var handler = new HttpClientHandler { UseCookies = false })
    {
      using (var httpClient = new HttpClient(handler))
      {
        // Host must end with a slash, since the path is appended directly. The trailing "false"
        // requests view-only details.
        var request = new HttpRequestMessage(HttpMethod.Get, $"{_vncSettingsService.Host}api/vnc/connection/{equipmentId}/false");
        request.Headers.Add("Cookie", Request.Headers["Cookie"].ToArray());
        var response = await httpClient.SendAsync(request);
        if (response.StatusCode != System.Net.HttpStatusCode.OK)
          return StatusCode((int)response.StatusCode);
        var jsonString = await response.Content.ReadAsStringAsync();
        vncInfo = JsonConvert.DeserializeObject<VncInfo>(jsonString, _jsonSerializer);
      }
    }

    // The browser only gets the token, which it must redeem at sock/{id} within 20 seconds.
    var connectionId = _webSocketService.CreateConnection(vncInfo.Host, vncInfo.Port, vncInfo.Password, false, vncInfo.Proxy);
    return View("ShowScreen", new VncConnectionInfo { Name = vncInfo.Name, IsViewOnly = true, Password = vncInfo.Password, Url = $"{connectionId}" });
  }

  [HttpGet("control/{equipmentId}")]
  public async Task<IActionResult> ControlRemote(long equipmentId)
  {
    VncInfo vncInfo = null;

    using (var handler = new HttpClientHandler { UseCookies = false })
    {
      using (var httpClient = new HttpClient(handler))
      {
        // The trailing "true" requests details for taking control.
        var request = new HttpRequestMessage(HttpMethod.Get, $"{_vncSettingsService.Host}api/vnc/connection/{equipmentId}/true");
        request.Headers.Add("Cookie", Request.Headers["Cookie"].ToArray());
        var response = await httpClient.SendAsync(request);
        if (response.StatusCode != System.Net.HttpStatusCode.OK)
          return StatusCode((int)response.StatusCode);
        var jsonString = await response.Content.ReadAsStringAsync();
        vncInfo = JsonConvert.DeserializeObject<VncInfo>(jsonString, _jsonSerializer);
      }
    }

    var connectionId = _webSocketService.CreateConnection(vncInfo.Host, vncInfo.Port, vncInfo.Password, true, vncInfo.Proxy);
    return View("ShowScreen", new VncConnectionInfo { Name = vncInfo.Name, IsViewOnly = false, Password = vncInfo.Password, Url = $"{connectionId}" });
  }
}
