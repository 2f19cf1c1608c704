/*
 * Lets reply models expose the ok flag and error description that the bot client checks.
 */
namespace Yandex.Messenger.Transport.Models.Messenger;

public interface IMessengerApiResponse
{
    bool Ok { get; }
    string? Description { get; }
}
