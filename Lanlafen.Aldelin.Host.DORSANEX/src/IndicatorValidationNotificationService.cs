/*
 * Broadcasts validation results in process: Register pushes each DTO into one shared Rx subject,
 * and each Subscribe caller gets, on the registering thread, the DTOs its filter accepts until it
 * disposes the returned handle.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationNotificationService
{
    private readonly Subject<IndicatorValidationDto> indicatorValidationSubject = new();

    public IDisposable Subscribe(Func<IndicatorValidationDto, bool> filter, Action<IndicatorValidationDto> action)
    {
        return indicatorValidationSubject
            .Where(dto => filter(dto))
            .Subscribe(dto => { action(dto); });
    }

    public void Register(IndicatorValidationDto dto)
    {
        // Only subscribers attached before this call receive the DTO; a plain Subject replays
        // nothing to later ones.
        indicatorValidationSubject.OnNext(dto);
    }
}
