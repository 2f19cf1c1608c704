using System;
using System.Security.Cryptography;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class HashHelper
{
    /// <summary>
    /// 64-bit content hash: the first eight bytes of the data's SHA-256 digest, so equal data always
    /// gives equal hashes.
    /// </summary>
    public static ulong CalculateHash(byte[] data)
    {
        var digest = SHA256.HashData(data);
        return BitConverter.ToUInt64(digest, 0);
    }
}
