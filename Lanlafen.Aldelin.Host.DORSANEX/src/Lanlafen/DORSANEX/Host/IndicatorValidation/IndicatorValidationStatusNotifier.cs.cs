/*
 * Broadcasts indicator validation status objects: Register pushes each one into a single Rx
 * subject, and each Subscribe call attaches a predicate and a handler and returns the handle that
 * ends that subscription.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    public class IndicatorValidationStatusNotifier
    {
        public IDisposable Subscribe(Func<IndicatorValidationStatusDto, bool> filter, Action<IndicatorValidationStatusDto> action)
        {
            return subject
                .Where(filter)
                .Subscribe(action);
        }

        public void Register(IndicatorValidationStatusDto dto)
        {
            subject.OnNext(dto);
        }

        private readonly Subject<IndicatorValidationStatusDto> subject = new();
    }
}
