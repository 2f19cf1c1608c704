// Stand-in for the fork of Telegram.Bot the messenger was written against: where the client gets its bot token.
namespace Telegram.Bot;

public interface ITelegramBotTokenProvider
{
    /// <summary>
    /// Read for every request, so a changed token applies at once.
    /// </summary>
    string Token { get; }
}
