/*
 * Machine kinds; Lathe is zero, so an unset value reads as Lathe.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum MachineType
{
  Lathe,
  Mill,
}
