/*
 * Entities with a lifecycle state, a state-change author and an activity window that callers set
 * only through SetActivityPeriod, plus a check of activity at a moment.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IHasLifeCycle : ICanBeReadOnly
    {
        LifeCycleState LifeCycleState { get; set; }
        DateTimeOffset ActiveFrom { get; }
        DateTimeOffset ActiveTo { get; }
        User StateChangeAuthor { get; set; }
        void SetActivityPeriod(DateTimeOffset activeFrom, DateTimeOffset activeTo);
        bool IsActive(DateTimeOffset dateTime);
    }
}
