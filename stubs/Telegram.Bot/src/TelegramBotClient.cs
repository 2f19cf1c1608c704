// Stand-in for the old Telegram.Bot API (as its fork had it: token, base URL and HttpClient come from
// providers): a Bot API client that posts to "{base URL}/bot{token}/{method}".
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telegram.Bot.Args;
using Telegram.Bot.Exceptions;
using Telegram.Bot.Types;
using Telegram.Bot.Types.InputFiles;
using Telegram.Bot.Types.ReplyMarkups;

namespace Telegram.Bot;

public class TelegramBotClient : ITelegramBotClient
{
    /// <summary>
    /// Seconds the Bot API may hold a getUpdates request open while no update is waiting.
    /// </summary>
    private const int PollingTimeout = 25;

    private static readonly TimeSpan ErrorDelay = TimeSpan.FromSeconds(5);

    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
    };

    private readonly ITelegramBotTokenProvider tokenProvider;
    private readonly ITelegramBaseUrlResolver baseUrlResolver;
    private readonly ITelegramHttpClientFactory httpClientFactory;

    public event EventHandler<MessageEventArgs> OnMessage;
    public event EventHandler<CallbackQueryEventArgs> OnCallbackQuery;
    public event EventHandler<ReceiveErrorEventArgs> OnReceiveError;
    public event EventHandler<ReceiveGeneralErrorEventArgs> OnReceiveGeneralError;

    public TelegramBotClient(ITelegramBotTokenProvider tokenProvider, ITelegramBaseUrlResolver baseUrlResolver,
        ITelegramHttpClientFactory httpClientFactory)
    {
        this.tokenProvider = tokenProvider;
        this.baseUrlResolver = baseUrlResolver;
        this.httpClientFactory = httpClientFactory;
    }

    public Task<Message> SendTextMessageAsync(ChatId chatId, string text, IReplyMarkup replyMarkup = null,
        CancellationToken cancellationToken = default)
    {
        return MakeRequestAsync<Message>("sendMessage",
            JsonContent.Create<object>(new { chat_id = chatId.Identifier, text, reply_markup = (object)replyMarkup }, options: JsonOptions),
            cancellationToken);
    }

    public Task<Message> SendDocumentAsync(ChatId chatId, InputOnlineFile document,
        CancellationToken cancellationToken = default)
    {
        var file = new StreamContent(document.Content);
        file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        var content = new MultipartFormDataContent
        {
            { new StringContent(chatId.ToString()), "chat_id" },
            { file, "document", document.FileName }
        };
        return MakeRequestAsync<Message>("sendDocument", content, cancellationToken);
    }

    public Task AnswerCallbackQueryAsync(string callbackQueryId, CancellationToken cancellationToken = default)
    {
        return MakeRequestAsync<bool>("answerCallbackQuery",
            JsonContent.Create(new { callback_query_id = callbackQueryId }, options: JsonOptions), cancellationToken);
    }

    public void StartReceiving(CancellationToken cancellationToken = default)
    {
        _ = Task.Run(() => ReceiveAsync(cancellationToken), CancellationToken.None);
    }

    /// <summary>
    /// Long-polls getUpdates; each update is confirmed by asking for the next offset. Without a
    /// token there is no bot to poll for, so the loop waits until one is set.
    /// </summary>
    private async Task ReceiveAsync(CancellationToken cancellationToken)
    {
        var offset = 0;
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                if (string.IsNullOrEmpty(tokenProvider.Token))
                {
                    await Task.Delay(ErrorDelay, cancellationToken);
                    continue;
                }

                var updates = await MakeRequestAsync<Update[]>("getUpdates",
                    JsonContent.Create(new { offset, timeout = PollingTimeout }, options: JsonOptions), cancellationToken);
                foreach (var update in updates)
                {
                    offset = update.UpdateId + 1;
                    if (update.Message != null)
                        OnMessage?.Invoke(this, new MessageEventArgs(update.Message));
                    if (update.CallbackQuery != null)
                        OnCallbackQuery?.Invoke(this, new CallbackQueryEventArgs(update.CallbackQuery));
                }
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                break;
            }
            catch (ApiRequestException e)
            {
                OnReceiveError?.Invoke(this, new ReceiveErrorEventArgs(e));
                await DelayAfterErrorAsync(cancellationToken);
            }
            catch (Exception e)
            {
                OnReceiveGeneralError?.Invoke(this, new ReceiveGeneralErrorEventArgs(e));
                await DelayAfterErrorAsync(cancellationToken);
            }
        }
    }

    private static async Task DelayAfterErrorAsync(CancellationToken cancellationToken)
    {
        try
        {
            await Task.Delay(ErrorDelay, cancellationToken);
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// The Bot API answers {"ok":true,"result":...} or {"ok":false,"error_code":...,"description":...};
    /// the latter, or an answer that is no such JSON, becomes an ApiRequestException.
    /// </summary>
    private async Task<T> MakeRequestAsync<T>(string method, HttpContent content, CancellationToken cancellationToken)
    {
        var url = $"{baseUrlResolver.GetBaseUrl().TrimEnd('/')}/bot{tokenProvider.Token}/{method}";
        using var response = await httpClientFactory.CreateClient().PostAsync(url, content, cancellationToken);
        var body = await response.Content.ReadAsStringAsync(cancellationToken);

        ApiResponse<T> answer = null;
        try
        {
            answer = JsonSerializer.Deserialize<ApiResponse<T>>(body, JsonOptions);
        }
        catch (JsonException)
        {
        }

        if (answer is not { Ok: true })
            throw new ApiRequestException(answer?.Description ?? $"{(int)response.StatusCode} {response.ReasonPhrase}",
                answer?.ErrorCode ?? (int)response.StatusCode);

        return answer.Result;
    }

    private sealed class ApiResponse<T>
    {
        public bool Ok { get; set; }

        public T Result { get; set; }

        public int? ErrorCode { get; set; }

        public string Description { get; set; }
    }
}
