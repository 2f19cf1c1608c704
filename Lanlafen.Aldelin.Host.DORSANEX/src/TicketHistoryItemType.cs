/*
 * Undefined 0 is the default; Message, Assignment and Stage take 1, 2, 3.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public enum TicketHistoryItemType
  {
    Undefined,

    Message,
    Assignment,
    Stage
  }
}
