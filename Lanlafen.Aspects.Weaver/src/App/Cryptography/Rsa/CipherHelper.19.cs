/*
 * Provides static helper methods that each cast their `object` arguments to a concrete type and
 * forward exactly one call. The targets are string and path routines, `Hashtable` enumeration,
 * stream reads and writes, Base64, and members of `ComputerInfoProvider`, `ErrorLog`,
 * `CompressionStream`, `CipherHelper` and `PayloadDecoder`. The caller must pass values of the
 * matching runtime types. A wrong type throws `InvalidCastException` at the cast, and null throws
 * at the member call. Nested structs follow, whose field order and marshaling attributes fix their
 * unmanaged layout.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace App.Cryptography.Rsa
{
  internal sealed partial class CipherHelper
  {
    internal sealed partial class LicenseState
    {
      /// <summary>
      /// NoInlining on every wrapper stops the JIT from folding it into the caller, so each
      /// forwarded call stays a separate frame.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetPrimaryValue(object provider)
      {
        // Returns whatever the provider yields, boxed if it is a value type, since the wrapper's
        // return type is `object`.
        return ((ComputerInfoProvider) provider).GetPrimaryValue();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void ClearAlgorithm(object algorithm)
      {
        ((System.Security.Cryptography.AsymmetricAlgorithm) algorithm).Clear();
      }

      /// <summary>
      /// The three values are cast with `(string)`, so a null passes through as null and a
      /// non-string throws before `Configure` runs.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void ConfigureThreeStrings(object log, object first, object second, object third)
      {
        ((ErrorLog) log).Configure((string) first, (string) second, (string) third);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetSecondaryValue(object provider)
      {
        return ((ComputerInfoProvider) provider).GetKeyBytes();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ConcatPair(object first, object second)
      {
        // `string.Concat` treats null as empty, so `ConcatPair("ab", null)` yields "ab".
        return string.Concat((string) first, (string) second);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetTertiaryValue(object provider)
      {
        return ((ComputerInfoProvider) provider).ProtectToString();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetHashtableEnumerator(object table)
      {
        // The enumerator starts before the first entry, so `MoveNextItem` must return true before
        // `GetDictionaryKey` or `GetDictionaryValue` is read. Changing the table through
        // `AddEntry` or `ClearHashtable` invalidates it.
        return ((Hashtable) table).GetEnumerator();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetDictionaryKey(object enumerator)
      {
        return ((IDictionaryEnumerator) enumerator).Key;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ReplaceText(object text, object oldValue, object newValue)
      {
        // Returns a new string and leaves the input unchanged. An empty `oldValue` throws
        // `ArgumentException`.
        return ((string) text).Replace((string) oldValue, (string) newValue);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetDictionaryValue(object enumerator)
      {
        return ((IDictionaryEnumerator) enumerator).Value;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ConcatStrings(object values)
      {
        // Null elements in the array count as empty strings.
        return string.Concat((string[]) values);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool MoveNextItem(object enumerator)
      {
        // Returns false once past the last entry. `Hashtable` order is not insertion order.
        return ((IEnumerator) enumerator).MoveNext();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ReadSnapshot(object stream)
      {
        return ((CompressionStream) stream).ReadSnapshot();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AttachHandler(object container, object log)
      {
        ((IEntryContainer) container).AddRecord((ErrorLog) log);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ConcatThreeStrings(object first, object second, object third)
      {
        return string.Concat((string) first, (string) second, (string) third);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ColorToName(Color color)
      {
        return PayloadDecoder.ColorToName(color);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object EncodeBase64(object data)
      {
        // Every 3 bytes become 4 characters with '=' padding, so 5 bytes give 8 characters.
        return Convert.ToBase64String((byte[]) data);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void WriteTo(object stream, object writer)
      {
        ((CompressionStream) stream).WriteTo((TextWriter) writer);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object MemoryStreamToArray(object stream)
      {
        // Copies the whole buffer regardless of the current `Position`.
        return ((MemoryStream) stream).ToArray();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CloseWriter(object writer)
      {
        ((TextWriter) writer).Close();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CloseStream(object stream)
      {
        ((Stream) stream).Close();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object TransformStream(object helper, object stream, bool flag)
      {
        // Passes `flag` through unchanged to `CipherHelper.EncryptStream` on the given instance.
        return ((CipherHelper) helper).EncryptStream((MemoryStream) stream, flag);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ComputeDigest(object first, object second)
      {
        // Both arguments go to the static `ComputeHash` as they are, without casting.
        return ComputerInfoProvider.ComputeHash(first, second);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void WriteBytes(object stream, object buffer, int offset, int count)
      {
        ((Stream) stream).Write((byte[]) buffer, offset, count);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetDirectory(object path)
      {
        // For "C:\a\b.txt" this gives "C:\a". A root path yields null.
        return Path.GetDirectoryName((string) path);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ToUpperText(object text)
      {
        // Uses the current culture's casing rules, so results can differ between machines.
        return ((string) text).ToUpper();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int IndexOfText(object text, object value)
      {
        // Culture-sensitive search returning -1 when absent. An empty `value` returns 0.
        return ((string) text).IndexOf((string) value);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetTextLength(object text)
      {
        return ((string) text).Length;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object SubstringFrom(object text, int startIndex)
      {
        // A `startIndex` equal to the length returns an empty string, and one beyond it throws.
        return ((string) text).Substring(startIndex);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object TrimChars(object text, object trimChars)
      {
        // A null or empty `trimChars` array makes this trim whitespace instead.
        return ((string) text).Trim((char[]) trimChars);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static char GetCharAt(object text, int index)
      {
        return ((string) text)[index];
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsPathRooted(object path)
      {
        return Path.IsPathRooted((string) path);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ConcatThreeObjects(object first, object second, object third)
      {
        // Each object is turned into text with `ToString`, and nulls become empty.
        return string.Concat(first, second, third);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object TrimText(object text)
      {
        return ((string) text).Trim();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetText(object stream, object text)
      {
        ((CompressionStream) stream).SetText((string) text);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetByName(object container, object name)
      {
        // The name is cast to string before lookup, so a non-string argument throws here.
        return ((IEntryContainer) container).GetByName((string) name);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object LookupValue(object log, object key)
      {
        return ((ErrorLog) log).Lookup((string) key);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool ParseBool(object text)
      {
        // Accepts "true" or "false" in any case, with surrounding whitespace, and throws
        // `FormatException` otherwise.
        return bool.Parse((string) text);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int ParseInt(object text)
      {
        // Null yields 0. Non-numeric text throws `FormatException`, and values outside the `Int32`
        // range throw `OverflowException`.
        return Convert.ToInt32((string) text);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetFirstString(object provider, object value)
      {
        ((ComputerInfoProvider) provider).SetFirstString((string) value);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object SplitText(object text, object separators)
      {
        // Empty entries are kept, so "a,,b" split on ',' gives three items, the middle one empty.
        return ((string) text).Split((char[]) separators);
      }

      /// <summary>
      /// `Hashtable.Add` throws `ArgumentException` on a duplicate key and on a null key.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AddEntry(object table, object key, object value)
      {
        ((Hashtable) table).Add(key, value);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
      {
        return Type.GetTypeFromHandle(handle);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ParseEnum(Type enumType, object text)
      {
        // Matching is case-sensitive. Comma-separated names combine flag values, and numeric text
        // is also accepted.
        return Enum.Parse(enumType, (string) text);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool AreEqual(object first, object second)
      {
        // Ordinal comparison. Two nulls are equal, and null differs from "".
        return (string) first == (string) second;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object SubstringRange(object text, int startIndex, int length)
      {
        // Throws if `startIndex + length` exceeds the text length. For example, "abcdef" with 2
        // and 3 gives "cde".
        return ((string) text).Substring(startIndex, length);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Color ColorFromValue(object value)
      {
        return PayloadDecoder.ColorFromValue(value);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object DecodeBase64(object text)
      {
        // Throws `FormatException` when the length or characters are not valid Base64.
        return Convert.FromBase64String((string) text);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static byte ParseByte(object text)
      {
        // Null yields 0, and text above 255 or below 0 throws `OverflowException`.
        return Convert.ToByte((string) text);
      }

      /// <summary>
      /// Setting a position past the end is allowed on a `MemoryStream`, and a negative one throws.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetStreamPosition(object stream, long position)
      {
        ((Stream) stream).Position = position;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void ClearHashtable(object table)
      {
        ((Hashtable) table).Clear();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ReadFromMemory(object helper, object stream, bool flag)
      {
        // Mirror of `TransformStream`, forwarding to `DecryptStream` with the same flag semantics.
        return ((CipherHelper) helper).DecryptStream((MemoryStream) stream, flag);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static long GetStreamLength(object stream)
      {
        return ((Stream) stream).Length;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int ReadBytes3(object stream, object buffer, int offset, int count)
      {
        // May return fewer bytes than `count`, and returns 0 only at end of stream, so callers
        // must loop.
        return ((Stream) stream).Read((byte[]) buffer, offset, count);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool CheckTriple(object first, object second, object third)
      {
        // Returns the static `VerifyHash` result for the three values unchanged.
        return ComputerInfoProvider.VerifyHash(first, second, third);
      }
    }

    /// <summary>
    /// Structs default to sequential layout, so the declaration order of fields is their order in
    /// unmanaged memory.
    /// </summary>
    private struct StorageQuery
    {
      public QueryType Header;
      public QueryKind Payload;
      public IntPtr Length;
    }

    internal struct RangeDescriptor
    {
      public IntPtr Handle;
      public ShortName Start;
      public ShortName End;
      public int Flags;
    }

    /// <summary>
    /// With the default ANSI character set, the char fields marshal as single bytes.
    /// </summary>
    private struct QueryHeader
    {
      public uint Ascent;
      public uint Descent;
      public char FirstChar;
      public char LastChar;
      public byte Style;
      public byte Charset;
      public uint Weight;
      public uint Height;
      public uint Overhang;
      public uint Pitch;
      public FaceName Face;
      public uint Family;
      public IntPtr FaceHandle;
    }

    internal struct AdapterInfo
    {
      public IntPtr Reserved;
      public int Attributes;
      /// <summary>
      /// Marshals as an inline buffer of 260 characters including the terminator, and longer
      /// strings are truncated.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string FileName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
      public string AlternateName;
      public uint Size;
      /// <summary>
      /// Occupies exactly 8 inline bytes when marshaled.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
      public byte[] Signature;
      public int Kind;
      public uint Created;
      public uint Accessed;
      public IntPtr Written;
      public RangeDescriptor TopBounds;
      public RangeDescriptor LeftBounds;
      public RangeDescriptor RightBounds;
      /// <summary>
      /// A bool field marshals by default as a 4-byte value, not a single byte.
      /// </summary>
      public bool IsValid;
      public RangeDescriptor BottomBounds;
      public RangeDescriptor ExtraBounds;
      public int Depth;
      public int Index;
    }

    /// <summary>
    /// Wraps one inline text buffer so `RangeDescriptor` can embed it by value twice.
    /// </summary>
    internal struct ShortName
    {
      /// <summary>
      /// Inline buffer of 16 characters, terminator included.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
      public string Text;
    }
  }
}
