/*
 * Moves framed packets over a pair of one-way anonymous pipes, one for sending and one for
 * receiving. Each packet is a five-byte header carrying its type and length, followed by exactly
 * that many data bytes, so the reader always knows how much to read next. The parent end owns
 * server streams whose client handles the child inherits, and the child end opens client streams
 * from the handle strings. Disposal first cancels the shared token, which makes IsDisposed true
 * and aborts pending reads and writes, and then closes both pipes.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.IpcRoutine;

internal sealed class PipeTransport : IAsyncDisposable
{
  private const int   HeaderSize = 5;  // 1 byte packet type + 4 bytes packet size
  private int         detachedClientHandlesFlag;
  private readonly byte[] headerBuffer = new byte[HeaderSize];
  private readonly PipeStream sendPipe;
  private readonly PipeStream receivePipe;
  private readonly CancellationTokenSource cts = new();
  private readonly CancellationToken cancellationToken;

  private async Task SendHeaderAsync(IpcPacket packet)
  {
    cancellationToken.ThrowIfCancellationRequested();
    headerBuffer[0] = (byte)packet.Type;
    // The length is written little-endian so both processes agree on byte order; a 300-byte
    // payload gives the bytes 2C 01 00 00 after the type byte.
    BinaryPrimitives.WriteInt32LittleEndian(headerBuffer.AsSpan(1,4),packet.Data.Length);
    await sendPipe.WriteAsync(headerBuffer.AsMemory(0,HeaderSize),cancellationToken);
  }

  internal async Task SendPacketAsync(IpcPacket packet)
  {
    await SendHeaderAsync(packet);
    cancellationToken.ThrowIfCancellationRequested();
    await sendPipe.WriteAsync(packet.Data.AsMemory(0,packet.Data.Length),cancellationToken);
    cancellationToken.ThrowIfCancellationRequested();
    // Flushing after each packet pushes the whole frame out before the caller goes on to wait for
    // a reply.
    await sendPipe.FlushAsync(cancellationToken);
  }

  private void EnsureClientHandlesDetached()
  {
    // The flag makes sure the parent's copies of the client handles are released only once, on the
    // first receive, whichever thread gets there first.
    if (Interlocked.CompareExchange(ref detachedClientHandlesFlag,1,0) != 0) {
      return;
    }
    cancellationToken.ThrowIfCancellationRequested();
    if (sendPipe is AnonymousPipeServerStream masterSendPipe) {
      // Only server streams hold a local copy of the child's handle; releasing it lets a read end
      // once the child closes its side. Client streams skip both branches.
      masterSendPipe.DisposeLocalCopyOfClientHandle();
    }
    if (receivePipe is AnonymousPipeServerStream masterReceivePipe) {
      masterReceivePipe.DisposeLocalCopyOfClientHandle();
    }
  }

  private async Task<IpcPacket> ReceiveHeaderAsync()
  {
    cancellationToken.ThrowIfCancellationRequested();
    await receivePipe.ReadExactlyAsync(headerBuffer,0,HeaderSize,cancellationToken);
    var packetType = (PacketType)headerBuffer[0];
    var packetSize = BinaryPrimitives.ReadInt32LittleEndian(headerBuffer.AsSpan(1,4));
    return new IpcPacket(packetType,new byte[packetSize]);;
  }

  internal async Task<IpcPacket> ReceivePacketAsync()
  {
    EnsureClientHandlesDetached();
    var packet = await ReceiveHeaderAsync();
    cancellationToken.ThrowIfCancellationRequested();
    await receivePipe.ReadExactlyAsync(packet.Data,0,packet.Data.Length,cancellationToken);
    return packet;
  }

  internal bool IsDisposed
  {
    get => cancellationToken.IsCancellationRequested;
  }

  public async ValueTask DisposeAsync()
  {
    try {
      await cts.CancelAsync();
    }
    catch {}

    try {
      await sendPipe.DisposeAsync();
    }
    catch {}

    try {
      await receivePipe.DisposeAsync();
    }
    catch {}
  }

  private PipeTransport(PipeStream sendPipe,PipeStream receivePipe)
  {
    cancellationToken = cts.Token;
    this.sendPipe = sendPipe;
    this.receivePipe = receivePipe;
  }

  internal static PipeTransport CreateMasterEndpoint(out string slaveSendPipeAddress,out string slaveReceivePipeAddress)
  {
    var sendPipe = new AnonymousPipeServerStream(PipeDirection.Out,HandleInheritability.Inheritable) {
        ReadMode = PipeTransmissionMode.Byte
    };
    var receivePipe = new AnonymousPipeServerStream(PipeDirection.In,HandleInheritability.Inheritable) {
        ReadMode = PipeTransmissionMode.Byte
    };
    
    // The names are crossed: the child's send address is the client end of this side's receive
    // pipe, and the reverse, so whatever one side writes the other side reads.
    slaveSendPipeAddress = receivePipe.GetClientHandleAsString();
    slaveReceivePipeAddress = sendPipe.GetClientHandleAsString();
    return new PipeTransport(sendPipe,receivePipe);
  }
  
  internal static PipeTransport CreateSlaveEndpoint(string sendPipeAddress,string receivePipeAddress)
  {
    var sendPipe = new AnonymousPipeClientStream(PipeDirection.Out,sendPipeAddress) {
        ReadMode = PipeTransmissionMode.Byte
    };
    var receivePipe = new AnonymousPipeClientStream(PipeDirection.In,receivePipeAddress) {
        ReadMode = PipeTransmissionMode.Byte
    };
    return new PipeTransport(sendPipe,receivePipe);
  }
}
