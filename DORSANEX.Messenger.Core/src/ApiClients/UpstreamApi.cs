using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Common;
using Newtonsoft.Json;

namespace DORSANEX.Messenger.Core.ApiClients;

/// <summary>
/// The RunDORSANEX messenger relay, reached through the client named after this class (relay
/// address and the instance's login cookies).
/// </summary>
public class UpstreamApi
{
    private readonly IHttpClientFactory httpClientFactory;

    public UpstreamApi(IHttpClientFactory httpClientFactory)
    {
        this.httpClientFactory = httpClientFactory;
    }

    private HttpClient HttpClient => httpClientFactory.CreateClient(nameof(UpstreamApi));

    /// <summary>
    /// Sends the message as this service's own api/send/message takes it: the message as JSON in
    /// the form field "message", each attachment as a file part.
    /// </summary>
    public async Task<SendMessageResult> SendAsync(MessageWithAttachments message)
    {
        using var content = new MultipartFormDataContent();
        content.Add(new StringContent(JsonConvert.SerializeObject(message.Message)), Client.Constants.ModelFieldName);
        foreach (var attachment in message.Attachments)
        {
            var file = new StreamContent(new MemoryStream(attachment.Data));
            file.Headers.ContentType = new MediaTypeHeaderValue(attachment.MediaType);
            content.Add(file, attachment.FileName, attachment.FileName);
        }

        using var response = await HttpClient.PostAsync("api/send/message", content);
        response.EnsureSuccessStatusCode();
        return JsonConvert.DeserializeObject<SendMessageResult>(await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Registers this instance with its credentials; the relay confirms it later.
    /// </summary>
    public async Task RegisterDORSANEXInstanceAsync(DORSANEXInstanceModel model, CancellationToken cancellationToken)
    {
        using var response = await HttpClient.PostAsync("api/Instance/Register", Json(model), cancellationToken);
        response.EnsureSuccessStatusCode();
    }

    public async Task<bool> IsConfirmedAsync(string instanceId, CancellationToken cancellationToken)
    {
        using var response = await HttpClient.GetAsync($"api/Instance/IsConfirmed/{instanceId}", cancellationToken);
        response.EnsureSuccessStatusCode();
        return JsonConvert.DeserializeObject<bool>(await response.Content.ReadAsStringAsync(cancellationToken));
    }

    /// <summary>
    /// The link to the relay's bot that starts it with the token.
    /// </summary>
    public async Task<string> GetBotUrlAsync(string token, CancellationToken cancellationToken)
    {
        using var response = await HttpClient.GetAsync($"api/Telegram/GetBotUrl/{token}", cancellationToken);
        response.EnsureSuccessStatusCode();
        return JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync(cancellationToken));
    }

    public async Task AddTelegramBindingAsync(long telegramUserId, CancellationToken cancellationToken)
    {
        using var response = await HttpClient.PostAsync($"api/Telegram/Binding/{telegramUserId}", null, cancellationToken);
        response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// The relay keeps exactly these Telegram ids bound to this instance.
    /// </summary>
    public async Task ReplaceTelegramBindingAsync(long[] telegramUserIds, CancellationToken cancellationToken)
    {
        using var response = await HttpClient.PutAsync("api/Telegram/Binding", Json(telegramUserIds), cancellationToken);
        response.EnsureSuccessStatusCode();
    }

    private static StringContent Json(object value) =>
        new(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
}
