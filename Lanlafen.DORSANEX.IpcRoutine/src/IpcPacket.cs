/*
 * Pairs a packet kind with its raw bytes; neither field can change after construction.
 */
namespace Lanlafen.DORSANEX.IpcRoutine;

internal sealed class IpcPacket
{
  internal readonly PacketType Type;

  internal readonly byte[] Data;

  internal IpcPacket(PacketType type, byte[] data)
  {
    Type = type;
    Data = data;
  }
}
