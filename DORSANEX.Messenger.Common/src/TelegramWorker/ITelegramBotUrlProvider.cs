/*
 * Contract that resolves a bot URL from a token and an instance name, asynchronously.
 */
namespace DORSANEX.Messenger.Common.TelegramWorker
{
    public interface ITelegramBotUrlProvider
    {
        Task<string> GetBotUrlAsync(string token, string dorsanexInstance);
    }
}
