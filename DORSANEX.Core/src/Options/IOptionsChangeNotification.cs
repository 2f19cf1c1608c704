/*
 * Signals that options of type TOptions have changed.
 */
namespace DORSANEX.Core.Options;

public interface IOptionsChangeNotification<TOptions>
{
    void NotifyAboutChanges();
}
