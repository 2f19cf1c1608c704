// Starts the messenger's loopback stand-ins for a try: Telegram Bot API, Yandex bot API (HTTPS), SMS
// HTTP gateway and the host's Telegram approval, on 127.0.0.1 at the ports given (defaults 5081,
// 5082, 5083, 5084). The Yandex stand-in's certificate is written with the system's CA bundle to
// the file given as the fifth argument, for the messenger's SSL_CERT_FILE. It also prints a token as
// the host's gateway hands it to microservices, with the messenger's and the options' permissions.
using System.Runtime.InteropServices;
using System.Security.Claims;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Security;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace MessengerLoopback;

public static class Program
{
    public static async Task Main(string[] args)
    {
        int Port(int index, int fallback) => args.Length > index ? int.Parse(args[index]) : fallback;

        await using var telegram = await TelegramBotApiServer.StartAsync(Port(0, 5081));
        await using var yandex = await YandexBotApiServer.StartAsync(Port(1, 5082));
        await using var sms = await SmsGatewayServer.StartAsync(Port(2, 5083));
        await using var host = await HostApiServer.StartAsync(Port(3, 5084));

        var bundle = args.Length > 4 ? args[4] : Path.Combine(Path.GetTempPath(), "messenger-loopback-ca.pem");
        var systemBundle = "/etc/ssl/certs/ca-certificates.crt";
        await File.WriteAllTextAsync(bundle,
            (File.Exists(systemBundle) ? await File.ReadAllTextAsync(systemBundle) : "") + yandex.Certificate.ExportCertificatePem() + "\n");

        Console.WriteLine($"Telegram Bot API: {telegram.BaseAddress}");
        Console.WriteLine($"Yandex bot API:   {yandex.BaseAddress} (certificate bundle: {bundle})");
        Console.WriteLine($"SMS gateway:      {sms.BaseAddress}");
        Console.WriteLine($"Host API:         {host.BaseAddress}");
        Console.WriteLine("Gateway token:    " + new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = "DORSANEX gateway",
            Audience = "Any DORSANEX microservice",
            Subject = new ClaimsIdentity([
                new Claim("9F76728B-F590-4F21-A6EA-CA87084BA67A", "true"), // the messenger's EditSettings
                new Claim(CorePermissions.ManageMicroservices, "true")
            ]),
            Expires = DateTime.UtcNow.AddDays(1),
            SigningCredentials = new SigningCredentials(JsonWebTokenSigningKey.Key, SecurityAlgorithms.HmacSha256)
        }));

        // The stand-ins' hosts take SIGTERM and SIGINT from the runtime and only flag their stop,
        // so the program stops on them itself.
        var stopped = new TaskCompletionSource();
        Action<PosixSignalContext> stop = signal => { signal.Cancel = true; stopped.TrySetResult(); };
        using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);
        using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
        await stopped.Task;
    }
}
