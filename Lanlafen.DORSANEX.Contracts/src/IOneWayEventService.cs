/*
 * Contract that takes a batch of events in one call and returns nothing to the caller.
 */
namespace Lanlafen.DORSANEX.Contracts;

public interface IOneWayEventService
{
  void OnEvents(EventInfo[] eventInfos);
}
