namespace Lanlafen.DORSANEX.IpcRoutine.Contracts;

/// <summary>
/// A value that can be written to the pipe as bytes and read back from them.
/// </summary>
/// <typeparam name="T">Type of the value.</typeparam>
public interface IBinaryConvertible<T> : IToBytes
  where T : IBinaryConvertible<T>
{
  /// <summary>
  /// Creates new instance of <typeparamref name="T"/> using bytes representation.
  /// </summary>
  /// <param name="bytes">Byte array that represents object.</param>
  /// <returns>New instance of <typeparamref name="T"/>.</returns>
  static abstract T Create(byte[] bytes);
}
