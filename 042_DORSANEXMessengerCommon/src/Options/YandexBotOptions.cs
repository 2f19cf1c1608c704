namespace DORSANEX.Messenger.Common.Options;

public class YandexBotOptions
{
    /// <summary>
    /// Null unless bound from configuration, since no default is given.
    /// </summary>
    public string BotName { get; set; }
    public string BotToken { get; set; }
    /// <summary>
    /// The bot API address (HTTPS); unset, the client's public default is used.
    /// </summary>
    public string BaseAddress { get; set; }
}
