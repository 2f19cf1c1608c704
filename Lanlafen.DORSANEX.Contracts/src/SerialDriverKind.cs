/*
 * Serial driver kinds stored as a byte; NotSpecific is the zero default.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum SerialDriverKind : byte
{
  NotSpecific,
  HaasSerial
}
