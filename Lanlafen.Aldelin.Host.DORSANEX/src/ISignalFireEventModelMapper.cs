/*
 * Maps untyped event data, passed as an object, into a SignalFireEventModel.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalFireEventModelMapper
    {
        SignalFireEventModel Map(object eventData);
    }
}
