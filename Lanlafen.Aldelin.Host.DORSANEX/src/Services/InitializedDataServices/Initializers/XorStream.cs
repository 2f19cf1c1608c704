/*
 * Wraps another stream and XORs every byte with the key byte at that byte's position modulo the
 * key length, on both read and write, so one transform both encodes and decodes. Because the key
 * offset comes from the base stream's Position, seeking works, and data must be read back from the
 * same offsets it was written at.
 */
using System;
using System.IO;
using System.Security.Cryptography;
namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers;
//Временный поток симметричного шифрования
public class XorStream : Stream {
  private readonly Stream baseStream;

  private readonly byte[] solt;

  public XorStream(Stream stream, byte[] key) {
    baseStream = stream;
    solt = key;
  }

  public override void Flush() => baseStream.Flush();

  public override long Seek(long offset, SeekOrigin origin) => baseStream.Seek(offset, origin);

  public override void SetLength(long value) => baseStream.SetLength(value);

  /// <summary>
  /// Example: a key of length 4 at offset 6 uses key bytes 2, 3, 0, 1 and so on; an empty key makes
  /// the modulo throw DivideByZeroException.
  /// </summary>
  private void XorBuff(long offset, byte[] buffer, int len) {
    var i = offset;
    for (var j = 0; j < len; j++) {
      i %= solt.Length;
      buffer[j] = (byte) (buffer[j] ^ solt[i]);
      i++;
    }
  }

  public override int Read(byte[] buffer, int offset, int count) {
    var buff = new byte[count];
    // Taken before the read so the XOR lines up with where these bytes came from; a base stream
    // that cannot report Position throws here.
    var position = baseStream.Position;
    var readCount = baseStream.Read(buff, 0, count);
    XorBuff(position, buff, readCount);
    Buffer.BlockCopy(buff, 0, buffer, offset, readCount);
    return readCount;
  }

  public override void Write(byte[] buffer, int offset, int count) {
    // Works on a copy, so the caller's buffer stays unchanged.
    var buff = new byte[count];
    Buffer.BlockCopy(buffer, offset, buff, 0, count);
    var position = baseStream.Position;
    XorBuff(position, buff, count);
    baseStream.Write(buff, 0, count);
  }

  public override bool CanRead => baseStream.CanRead;

  public override bool CanSeek => baseStream.CanSeek;

  public override bool CanWrite => baseStream.CanWrite;

  public override long Length => baseStream.Length;

  public override long Position {
    get => baseStream.Position;
    set => baseStream.Position = value;
  }
}
