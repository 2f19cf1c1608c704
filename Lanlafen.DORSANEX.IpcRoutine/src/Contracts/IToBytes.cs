namespace Lanlafen.DORSANEX.IpcRoutine.Contracts;

/// <summary>
/// A value that can be written to the pipe as bytes.
/// </summary>
public interface IToBytes
{
  /// <summary>
  /// Byte representation of the object.
  /// </summary>
  byte[] AsBytes { get; }
}
