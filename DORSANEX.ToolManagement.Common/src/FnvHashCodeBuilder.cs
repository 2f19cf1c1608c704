/*
 * Computes a 64-bit FNV-1a hash over a byte array's first count bytes; the whole-array overload
 * delegates with the full length.
 */
namespace DORSANEX.ToolManagement.Common;

using System;

public class FnvHashCodeBuilder {
  private const UInt64 fnv64Offset = 14695981039346656037;
  private const UInt64 fnv64Prime = 1099511628211;

  public UInt64 Build(byte[] array, int count) {
    if (array == null) { throw new ArgumentNullException(nameof(array)); }
    // Count may equal the length; zero returns the offset basis unchanged.
    if (count > array.Length || count < 0) { throw new ArgumentOutOfRangeException(nameof(count)); }

    UInt64 hash = fnv64Offset;

    for (int i = 0; i < count; i++) {
      // Xor-then-multiply order makes this FNV-1a, not FNV-1.
      hash ^= array[i];
      hash *= fnv64Prime;
    }
    return hash;
  }

  public UInt64 Build(byte[] array) {
    if (array == null) { throw new ArgumentNullException(nameof(array)); }
    return this.Build(array, array.Length);
  }
}
