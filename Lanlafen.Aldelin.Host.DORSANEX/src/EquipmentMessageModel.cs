/*
 * Describes one message from equipment: a unique identifier, its message type, and its code,
 * category and text.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EquipmentMessageModel
  {
    public Guid MessageIdentifier { get; set; }
    public MachineMessageType Type { get; set; }    
    public string Code { get; set; }
    public string Category { get; set; }
    public string Text { get; set; }
  }
}
