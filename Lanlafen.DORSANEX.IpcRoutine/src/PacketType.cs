/*
 * Byte-backed tags that mark a packet as carrying either an exception or a payload.
 */
namespace Lanlafen.DORSANEX.IpcRoutine;

internal enum PacketType : byte
{
  Exception = 0,
  Payload = 1
}
