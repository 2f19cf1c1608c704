// Loopback stand-in base: a Kestrel server on 127.0.0.1 that records every request it answers.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Logging;

namespace MessengerLoopback;

/// <summary>
/// One request as the stand-in received it: form fields, files and JSON body fields all land in
/// Fields (a JSON body's nested values as JSON text).
/// </summary>
public sealed record RecordedRequest(
    string Method,
    string Path,
    string Authorization,
    IReadOnlyDictionary<string, string> Fields,
    IReadOnlyDictionary<string, RecordedFile> Files);

public sealed record RecordedFile(string FileName, string ContentType, byte[] Data);

public abstract class LoopbackServer : IAsyncDisposable
{
    private WebApplication app;
    private bool ownsCertificate;

    /// <summary>
    /// Every request the stand-in's API answered, in arrival order (control requests excluded).
    /// </summary>
    public ConcurrentQueue<RecordedRequest> Requests { get; } = new();

    public Uri BaseAddress { get; private set; }

    /// <summary>
    /// The self-signed certificate of an HTTPS stand-in; null for plain HTTP.
    /// </summary>
    public X509Certificate2 Certificate { get; private set; }

    protected abstract Task HandleAsync(HttpContext context, RecordedRequest request);

    /// <summary>
    /// Listens on 127.0.0.1 (port 0: any free port). "GET /_requests" lists what was recorded. An
    /// HTTPS stand-in uses the certificate given, or makes one.
    /// </summary>
    protected async Task StartAsync(int port, bool https, X509Certificate2 certificate = null)
    {
        Certificate = https ? certificate ?? CreateCertificate() : null;
        ownsCertificate = certificate == null;
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port, o =>
        {
            o.Protocols = HttpProtocols.Http1;
            if (Certificate != null)
                o.UseHttps(Certificate);
        }));
        app = builder.Build();
        app.MapGet("/_requests", () => Requests.ToArray());
        MapControl(app);
        app.MapFallback(async context =>
        {
            var request = await RecordAsync(context.Request);
            Requests.Enqueue(request);
            await HandleAsync(context, request);
        });
        await app.StartAsync();
        BaseAddress = new Uri(app.Urls.First() + "/");
    }

    /// <summary>
    /// Control endpoints of a stand-in (e.g. to hand its clients an incoming update).
    /// </summary>
    protected virtual void MapControl(WebApplication application)
    {
    }

    private static async Task<RecordedRequest> RecordAsync(HttpRequest request)
    {
        var fields = new Dictionary<string, string>();
        var files = new Dictionary<string, RecordedFile>();
        foreach (var (key, value) in request.Query)
            fields[key] = value.ToString();

        if (request.HasFormContentType)
        {
            var form = await request.ReadFormAsync();
            foreach (var (key, value) in form)
                fields[key] = value.ToString();
            foreach (var file in form.Files)
            {
                using var data = new MemoryStream();
                await file.CopyToAsync(data);
                files[file.Name] = new RecordedFile(file.FileName, file.ContentType, data.ToArray());
            }
        }
        else if (request.ContentType?.Contains("json") == true)
        {
            var body = await JsonNode.ParseAsync(request.Body);
            if (body is JsonObject json)
                foreach (var (key, value) in json)
                    fields[key] = value is JsonValue v && v.TryGetValue<string>(out var text) ? text : value?.ToJsonString();
        }

        return new RecordedRequest(request.Method, request.Path, request.Headers.Authorization.ToString(), fields, files);
    }

    public static X509Certificate2 CreateCertificate()
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var san = new SubjectAlternativeNameBuilder();
        san.AddIpAddress(IPAddress.Loopback);
        san.AddDnsName("localhost");
        request.CertificateExtensions.Add(san.Build());
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
    }

    public async ValueTask DisposeAsync()
    {
        if (app != null)
        {
            await app.StopAsync();
            await app.DisposeAsync();
        }

        if (ownsCertificate)
            Certificate?.Dispose();
        GC.SuppressFinalize(this);
    }
}
