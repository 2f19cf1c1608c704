/*
 * Processor architectures; X86 is zero, so it is the default.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum SystemArchitecture
{
  X86,
  X64
}
