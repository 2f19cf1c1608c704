/*
 * Exposes hash calculation for byte data by delegating to HashHelper.
 */
using System.Security.Cryptography;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class FileHelper
{
    public static ulong CalculateHash(byte[] data) => HashHelper.CalculateHash(data);
}
