/*
 * Chooses the Authorization scheme name the Tracker client sends with its token.
 */
namespace Yandex.Messenger.Transport.Models.Tracker;

public enum TrackerAuthorizationType
{
    OAuth,
    Bearer
}
