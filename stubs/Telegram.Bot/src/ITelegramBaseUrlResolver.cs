// Stand-in for the fork of Telegram.Bot the messenger was written against: where the Bot API is reached.
namespace Telegram.Bot;

public interface ITelegramBaseUrlResolver
{
    /// <summary>
    /// The Bot API address without the "/bot{token}" part, e.g. "https://api.telegram.org".
    /// </summary>
    string GetBaseUrl();

    /// <summary>
    /// The file download address without the "/bot{token}" part.
    /// </summary>
    string GetBaseFileUrl();
}
