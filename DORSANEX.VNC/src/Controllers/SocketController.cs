using System;
using System.Threading.Tasks;
using DORSANEX.VNC.Services;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.VNC.Controllers;

/// <summary>
/// Browser endpoint that redeems a token from RemoteController and starts the relay.
/// </summary>
[Route("sock")]
public class SocketController : Controller
{
  private readonly WebSocketService _socketService;

  public SocketController(WebSocketService socketService)
  {
    _socketService = socketService;
  }

  [HttpGet("{connectionId}")]
  public async Task ConnectAsync(Guid connectionId)
  {
    if (HttpContext.WebSockets.IsWebSocketRequest)
    {
      var webSocket = await HttpContext.WebSockets.AcceptWebSocketAsync();
      await _socketService.BeginExchangeAsync(webSocket, connectionId);
    }
    else
    {
      // Plain HTTP requests are rejected; only websocket upgrades are served.
      HttpContext.Response.StatusCode = 400;
    }
  }
}
