/*
 * Exposes one HTTP endpoint that writes values to a driver variable on a named DORSANEX server.
 */
using System;
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.DORSANEX.Host.Contracts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class DriverController(IDorsanexChannelManagerResolver dorsanexChannelManagerResolver) : Controller
{
  /// <summary>
  /// The server name selects the channel manager; the body's Url picks the variable and Values are
  /// passed on as given. The body must be present, because data is dereferenced.
  /// </summary>
  [Demand(DORSANEXPermission.WriteToDriver)]
  [HttpPost("write/{serverName}/{driverId}")]
  public void Write(string serverName, Guid driverId, [FromBody] DriverWriteData data) =>
    dorsanexChannelManagerResolver.GetChannelManager(serverName).WriteVariableByUrl(driverId, data.Url, data.Values);

  /// <summary>
  /// Request body for Write: the variable URL and the values to write, as strings.
  /// </summary>
  public class DriverWriteData
  {
    public string Url { get; set; }
    public string[] Values { get; set; }
  }
}
