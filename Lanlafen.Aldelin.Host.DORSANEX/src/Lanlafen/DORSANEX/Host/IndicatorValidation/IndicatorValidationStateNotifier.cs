/*
 * Publishes validation on and off changes through an Rx subject; each subscriber receives, from
 * the moment it subscribes, the DTOs its filter accepts.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class IndicatorValidationStateNotifier
{
    private readonly Subject<IndicatorValidationStateDto> subject = new();
    public void Register(IndicatorValidationStateDto dto) => subject.OnNext(dto);

    public IDisposable Subscribe(Func<IndicatorValidationStateDto, bool> filter, Action<IndicatorValidationStateDto> action) =>
        subject.Where(filter).Subscribe(action);
}
