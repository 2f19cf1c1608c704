/*
 * Settings for a Telegram bot: its name and access token.
 */
namespace DORSANEX.Messenger.Common.Options;

public class TelegramBotOptions
{
    public string BotName { get; set; }
    public string BotToken { get; set; }
}
