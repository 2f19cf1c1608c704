using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Security;
using DORSANEX.Messenger.Api;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Client.Services;
using MessengerLoopback;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Xunit;

// The services start one at a time: on a fresh machine the first start writes the persisted
// settings file, which a start beside it would read half written.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Messenger.Tests;

/// <summary>
/// The messenger program on a test server, with its outside servers on 127.0.0.1: the loopback
/// Telegram Bot API, Yandex bot API and SMS gateway, the host's Telegram approval, and aiosmtpd.
/// </summary>
public sealed class MessengerService : IAsyncLifetime
{
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private readonly Action<IServiceCollection> configureServices;
    private WebApplicationFactory<DORSANEX.Messenger.Api.Program> factory;
    /// <summary>
    /// The Yandex client takes HTTPS only and builds its own HttpClient, so the stand-ins' one
    /// certificate is trusted for this user while the tests run (once, before any handshake).
    /// </summary>
    private static readonly Lazy<X509Certificate2> YandexCertificate = new(() =>
    {
        var certificate = LoopbackServer.CreateCertificate();
        var trusted = X509CertificateLoader.LoadCertificate(certificate.RawData);
        using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
        {
            store.Open(OpenFlags.ReadWrite);
            store.Add(trusted);
        }

        AppDomain.CurrentDomain.ProcessExit += (_, _) =>
        {
            using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Remove(trusted);
        };
        return certificate;
    });

    public TelegramBotApiServer Telegram { get; private set; }
    public YandexBotApiServer Yandex { get; private set; }
    public SmsGatewayServer Sms { get; private set; }
    public HostApiServer Host { get; private set; }
    public SmtpServer Smtp { get; private set; }
    public HttpClient Client { get; private set; }
    public IServiceProvider Services => factory.Services;

    public MessengerService() : this(null)
    {
    }

    internal MessengerService(Action<IServiceCollection> configureServices)
    {
        this.configureServices = configureServices;
    }

    public async Task InitializeAsync()
    {
        Telegram = await TelegramBotApiServer.StartAsync();
        Yandex = await YandexBotApiServer.StartAsync(certificate: YandexCertificate.Value);
        Sms = await SmsGatewayServer.StartAsync();
        Host = await HostApiServer.StartAsync();
        Smtp = new SmtpServer();

        factory = new WebApplicationFactory<DORSANEX.Messenger.Api.Program>().WithWebHostBuilder(builder =>
        {
            builder.UseSetting("DatabaseConnection:Provider", "memory");
            builder.UseSetting("DatabaseConnection:ConnectionString", "messenger-tests");
            builder.UseSetting("HostApiAddress", Host.BaseAddress.ToString());
            builder.UseSetting("Telegram:BaseUrl", Telegram.BaseAddress.ToString());
            builder.UseSetting("Yandex:BaseAddress", Yandex.BaseAddress.ToString());
            if (configureServices != null)
                builder.ConfigureTestServices(configureServices);
        });
        Client = factory.CreateClient();
        Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GatewayToken());

        // The host's address, as the host hands it to its microservices.
        var patch = new HttpRequestMessage(HttpMethod.Patch, "odata/core/GatewayOptions")
        {
            Content = JsonContent.Create(new { Host = Host.BaseAddress.ToString() })
        };
        (await Client.SendAsync(patch)).EnsureSuccessStatusCode();
    }

    /// <summary>
    /// A token as the gateway issues it, with the messenger's and the options' permissions.
    /// </summary>
    public static string GatewayToken() => new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
    {
        Issuer = "DORSANEX gateway",
        Audience = "Any DORSANEX microservice",
        Subject = new ClaimsIdentity([
            new Claim(MessengerPermissions.EditSettings, "true"),
            new Claim(CorePermissions.ManageMicroservices, "true")
        ]),
        SigningCredentials = new SigningCredentials(JsonWebTokenSigningKey.Key, SecurityAlgorithms.HmacSha256)
    });

    /// <summary>
    /// Sends through the messenger client the host uses (api/send/message, multipart).
    /// </summary>
    public Task<SendMessageResult> SendAsync(Message message, params Attachment[] attachments) =>
        new MessengerClient(new ClientFactory(Client)).SendAsync(new MessageWithAttachments { Message = message, Attachments = attachments });

    public async Task PostOptionsAsync(string controller, object options)
    {
        (await Client.PostAsJsonAsync($"api/{controller}", options)).EnsureSuccessStatusCode();
    }

    public async Task<T> GetAsync<T>(string path, long? userId = null)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, path);
        if (userId != null)
            request.Headers.Add("UserId", userId.ToString());
        var response = await Client.SendAsync(request);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<T>(Json);
    }

    public async Task<HttpResponseMessage> PostAsync(string path, object body, long? userId = null)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = JsonContent.Create(body) };
        if (userId != null)
            request.Headers.Add("UserId", userId.ToString());
        return await Client.SendAsync(request);
    }

    /// <summary>
    /// Waits until the delivery leaves the queue and returns it.
    /// </summary>
    public Task<JsonElement> DeliveredAsync(long deliveryId) => EventuallyAsync(async () =>
    {
        var delivery = await GetAsync<JsonElement>($"api/MessageDelivery/Get/{deliveryId}");
        return (delivery.GetProperty("deliveryStatus").GetInt32() != (int)DeliveryStatus.Queued, delivery);
    });

    /// <summary>
    /// Waits for the first request of the stand-in that matches.
    /// </summary>
    public static Task<RecordedRequest> RequestAsync(LoopbackServer server, Func<RecordedRequest, bool> match) =>
        EventuallyAsync(() =>
        {
            var found = server.Requests.FirstOrDefault(match);
            return Task.FromResult((found != null, found));
        });

    public static async Task<T> EventuallyAsync<T>(Func<Task<(bool Done, T Value)>> probe)
    {
        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (true)
        {
            var (done, value) = await probe();
            if (done)
                return value;
            if (DateTime.UtcNow > deadline)
                throw new TimeoutException("The expected state was not reached in time.");
            await Task.Delay(200);
        }
    }

    public async Task DisposeAsync()
    {
        Client?.Dispose();
        if (factory != null)
            await factory.DisposeAsync();
        Smtp?.Dispose();
        await Telegram.DisposeAsync();
        await Yandex.DisposeAsync();
        await Sms.DisposeAsync();
        await Host.DisposeAsync();
    }

    private sealed class ClientFactory(HttpClient client) : IHttpClientFactory
    {
        public HttpClient CreateClient(string name) => client;
    }
}
