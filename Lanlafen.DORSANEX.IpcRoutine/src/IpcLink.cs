/*
 * Wraps a PipeTransport so callers exchange typed objects rather than raw packets. An outgoing
 * payload is turned into bytes and tagged with its kind, and an incoming packet is rebuilt as the
 * requested type or rethrown as an IpcException. Instances come only from the two factory methods,
 * one for each end of the pipe pair.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Lanlafen.DORSANEX.IpcRoutine.Contracts;

namespace Lanlafen.DORSANEX.IpcRoutine;

internal sealed class IpcLink : IAsyncDisposable
{
  private readonly PipeTransport transport;

  internal async Task SendPayloadAsync(IToBytes payload)
  {
    // An IpcException payload is tagged as Exception so the receiving side rethrows it instead of
    // parsing it as a result.
    var packet = new IpcPacket(payload is IpcException ? PacketType.Exception : PacketType.Payload,payload.AsBytes);
    await transport.SendPacketAsync(packet);
  }

  internal async Task<TPayload> ReceivePayloadAsync<TPayload>() where TPayload: IBinaryConvertible<TPayload>
  {
    var packet = await transport.ReceivePacketAsync();
    // Any tag other than Exception or Payload is reported as an IpcException wrapping
    // InvalidDataException.
    return packet.Type switch {
        PacketType.Exception => throw IpcException.Create(packet.Data),
        PacketType.Payload   => TPayload.Create(packet.Data),
        _                    => throw new IpcException(new InvalidDataException("Unexpected packet type."))
    };
  }

  internal bool IsDisposed
  {
    get => transport.IsDisposed;
  }

  public async ValueTask DisposeAsync()
  {
    try {
      await transport.DisposeAsync();
    }
    catch {}
  }

  private IpcLink(PipeTransport transport)
  {
    this.transport = transport;
  }

  internal static IpcLink CreateMasterEndpoint(out string slaveSendPipeAddress,out string slaveReceivePipeAddress)
  {
    var transport = PipeTransport.CreateMasterEndpoint(out slaveSendPipeAddress,out slaveReceivePipeAddress);
    return new IpcLink(transport);
  }
  
  internal static IpcLink CreateSlaveEndpoint(string sendPipeAddress,string receivePipeAddress)
  {
    var transport = PipeTransport.CreateSlaveEndpoint(sendPipeAddress,receivePipeAddress);
    return new IpcLink(transport);
  }
}
