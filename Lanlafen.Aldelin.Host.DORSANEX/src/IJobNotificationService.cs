/*
 * Publishes job update progress through an event and delivers typed job action notifications to
 * subscribers. Each subscription returns an IDisposable, and one overload adds a filter predicate.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IJobNotificationService
    {
        event Action<JobsUpdatingProgress> OnJobsUpdateProgressChanged;

        JobsUpdatingProgress GetJobsUpdatingProgress();

        void Register(JobsUpdatingProgress action);

        IDisposable Subscribe<T>(Action<T> action)
            where T : JobActionBaseDto;

        IDisposable Subscribe<T>(Func<T, bool> filter, Action<T> action)
            where T : JobActionBaseDto;

        void Register(JobActionBaseDto action);
    }
}
