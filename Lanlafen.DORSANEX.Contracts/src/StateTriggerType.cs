/*
 * Kinds of state trigger, stored as a short; NotDefined is the zero default.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum StateTriggerType : short
{
  NotDefined,
  Snapshot,
  State,
  Timer
}
