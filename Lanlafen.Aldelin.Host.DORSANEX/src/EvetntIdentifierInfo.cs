/*
 * Holds an event type together with a list of equipment ids.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EvetntIdentifierInfo
  {
    public EventInfoType EventType;
    public List<long> Equipments;
  }
}
