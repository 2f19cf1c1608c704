using Lanlafen.DORSANEX.IpcRoutine.Contracts;

namespace Lanlafen.DORSANEX.IpcRoutine;

/// <summary>
/// Exception that may be serialized on server and deserialized by client.
/// </summary>
public sealed class IpcException : Exception, IBinaryConvertible<IpcException>
{
  private readonly string type;

  /// <inheritdoc />
  public override string StackTrace { get; }

  /// <inheritdoc cref="Exception.InnerException" />
  public new IpcException InnerException { get; }

  /// <summary>
  /// The field order here must match the reading constructor exactly: message, stack flag and
  /// stack, type name, inner flag and inner exception.
  /// </summary>
  private void BinarySerialize(BinaryWriter bw)
  {
    bw.Write(Message);
    var hasStackTrace = StackTrace is not null;
    bw.Write(hasStackTrace);
    if (hasStackTrace)
      bw.Write(StackTrace!);
    bw.Write(type);
    var hasInnerException = InnerException is not null;
    bw.Write(hasInnerException);
    // Inner exceptions are written recursively, so a chain of any depth fits in one byte array.
    InnerException?.BinarySerialize(bw);
  }

  /// <inheritdoc />
  public byte[] AsBytes {
    get {
      using var ms = new MemoryStream();
      using var bw = new BinaryWriter(ms);
      BinarySerialize(bw);
      return ms.ToArray();
    }
  }

  /// <inheritdoc />
  public override string ToString() => $"[{type}] {base.ToString()}";

  internal IpcException(Exception exception) : base(exception.Message)
  {
    StackTrace = exception.StackTrace!;
    // Only the short type name is kept, because the original type may not exist on the reading
    // side.
    type = exception.GetType().Name;
    if (exception.InnerException is {} innerException)
      InnerException = new IpcException(innerException);
  }

  /// <summary>
  /// The base message is read first because the base constructor runs before this body.
  /// </summary>
  private IpcException(BinaryReader br) : base(br.ReadString())
  {
    if (br.ReadBoolean())
      StackTrace = br.ReadString();
    type = br.ReadString();
    if (br.ReadBoolean())
      InnerException = new IpcException(br);
  }

  /// <summary>
  /// Creates new instance of <see cref="IpcException"/> using bytes representation.
  /// </summary>
  /// <param name="bytes">Byte array that represents object.</param>
  /// <returns>New instance of <see cref="IpcException"/>.</returns>
  public static IpcException Create(byte[] bytes)
  {
    using var ms = new MemoryStream(bytes);
    using var br = new BinaryReader(ms);
    return new IpcException(br);
  }
}
