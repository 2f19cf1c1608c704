// Stand-in for the fork of Telegram.Bot the messenger was written against: where the client gets its HttpClient.
namespace Telegram.Bot;

public interface ITelegramHttpClientFactory
{
    /// <summary>
    /// Called for every request, so the client follows a changed setting.
    /// </summary>
    HttpClient CreateClient();
}
