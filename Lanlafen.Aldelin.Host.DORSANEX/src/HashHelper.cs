using System.Security.Cryptography;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// 64-bit content hash of data (stored media files, imported shift targets): the first eight bytes
/// of its SHA-256.
/// </summary>
public static class HashHelper
{
    public static ulong CalculateHash(byte[] data) => BitConverter.ToUInt64(SHA256.HashData(data), 0);
}
