// Loopback stand-in for the part of the DORSANEX host the messenger calls: the application login
// (cookies for the messenger's host client) and the Telegram deep-link approval of its security API.
// "POST /_tokens/{token}" issues a deep-link token, as the host does when a user asks for the link.
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace MessengerLoopback;

public sealed class HostApiServer : LoopbackServer
{
    private const string SessionCookie = "DORSANEX.Session=loopback";

    private readonly ConcurrentDictionary<string, bool> issuedTokens = new();

    /// <summary>
    /// Telegram ids that approved a token, i.e. bound to a user.
    /// </summary>
    public ConcurrentBag<long> TelegramUserIds { get; } = new();

    public static async Task<HostApiServer> StartAsync(int port = 0)
    {
        var server = new HostApiServer();
        await server.StartAsync(port, https: false);
        return server;
    }

    public void IssueToken(string token) => issuedTokens[token] = true;

    protected override void MapControl(WebApplication application)
    {
        application.MapPost("/_tokens/{token}", (string token) => IssueToken(token));
    }

    protected override async Task HandleAsync(HttpContext context, RecordedRequest request)
    {
        var segments = request.Path.Trim('/').Split('/');
        if (request.Path.Equals("/api/account/applicationLogin", StringComparison.OrdinalIgnoreCase))
        {
            context.Response.Headers.SetCookie = $"{SessionCookie}; path=/";
            await context.Response.WriteAsJsonAsync(true);
            return;
        }

        if (!context.Request.Headers.Cookie.ToString().Contains(SessionCookie))
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        if (segments is ["api", "Security", "connectTelegramDeepLink", var token, var chatId])
        {
            // A token is good once, as the host's deep links are.
            var approved = issuedTokens.TryRemove(token, out _);
            if (approved)
                TelegramUserIds.Add(long.Parse(chatId));
            await context.Response.WriteAsJsonAsync(approved);
        }
        else if (segments is ["api", "Security", "GetTelegramUserIds"])
        {
            await context.Response.WriteAsJsonAsync(TelegramUserIds.ToArray());
        }
        else
        {
            context.Response.StatusCode = StatusCodes.Status404NotFound;
        }
    }
}
