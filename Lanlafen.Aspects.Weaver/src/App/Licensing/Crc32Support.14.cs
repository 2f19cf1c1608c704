/*
 * Gathers small static forwarders that each cast loosely typed object arguments to a concrete type
 * and make exactly one call, plus several structs laid out for unmanaged marshaling. The
 * forwarders cover string handling, parsing, Base64, Hashtable enumeration, stream and writer I/O,
 * and calls into the enclosing class's logger, report, parse result, key holder and stream
 * transform members. A caller passes objects and gets the result back as object, a primitive or a
 * Color. Every forwarder is marked NoInlining, so the JIT keeps each as its own call. Explicit
 * casts mean an argument of the wrong runtime type throws InvalidCastException before any work,
 * while a null reference passes the cast and fails only where the forwarded call dereferences it.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
namespace App.Licensing
{
    internal sealed partial class Crc32Support
    {
        internal sealed partial class ExportState
        {
            /// <summary>
            /// Casts e to ExportLogger and passes the three strings to SetEntry in their given
            /// order o, r, t; a null e throws NullReferenceException at the call.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ForwardThreeStrings(object e, object o, object r, object t)
            {
                ((Crc32Support.ExportLogger)e).SetEntry((string)o, (string)r, (string)t);
            }
            /// <summary>
            /// Returns the KeyBytes member of an AlgorithmHolder typed as object, so a caller must
            /// cast it back to use it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadNodeValue(object e)
            {
                return ((Crc32Support.AlgorithmHolder)e).KeyBytes;
            }
            /// <summary>
            /// C# string concatenation treats a null operand as empty, so ("ab", null) gives "ab"
            /// and two nulls give "".
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatTwoStrings(object e, object o)
            {
                return (string)e + (string)o;
            }
            /// <summary>
            /// Returns the result of AlgorithmHolder.ExportKey typed as object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadNodeName(object e)
            {
                return ((AlgorithmHolder)e).ExportKey();
            }
            /// <summary>
            /// Returns the Hashtable's enumerator as object; drive it with AdvanceEnumerator,
            /// ReadEntryKey and ReadEntryValue, and expect entries in no set order. Changing the
            /// table during enumeration makes the next MoveNext throw InvalidOperationException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object EnumerateTable(object e)
            {
                return ((Hashtable)e).GetEnumerator();
            }
            /// <summary>
            /// Key is readable only after AdvanceEnumerator has returned true; before that or past
            /// the end the enumerator throws InvalidOperationException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadEntryKey(object e)
            {
                return ((IDictionaryEnumerator)e).Key;
            }
            /// <summary>
            /// Replaces every occurrence of o with r, so ("a-b-c", "-", "+") gives "a+b+c"; an
            /// empty o throws ArgumentException, and a null r removes the matches.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReplaceText(object e, object o, object r)
            {
                return ((string)e).Replace((string)o, (string)r);
            }
            /// <summary>
            /// Same rule as ReadEntryKey: Value is valid only while the enumerator sits on an
            /// entry.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadEntryValue(object e)
            {
                return ((IDictionaryEnumerator)e).Value;
            }
            /// <summary>
            /// Joins the elements with no separator, treating null elements as empty, so {"a",
            /// null, "b"} gives "ab"; a null array throws ArgumentNullException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatArray(object e)
            {
                return string.Concat((string[])e);
            }
            /// <summary>
            /// Returns false once enumeration has moved past the last entry, after which Key and
            /// Value reads are invalid.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool AdvanceEnumerator(object e)
            {
                return ((IEnumerator)e).MoveNext();
            }
            /// <summary>
            /// Returns ReportDocument.GetResult typed as object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object FetchWriterValue(object e)
            {
                return ((ReportDocument)e).GetResult();
            }
            /// <summary>
            /// Hands an ExportLogger to ParseResult.AddNode; a non-ExportLogger o throws
            /// InvalidCastException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AttachFilter(object e, object o)
            {
                ((ParseResult)e).AddNode((ExportLogger)o);
            }
            /// <summary>
            /// Same null-as-empty rule as ConcatTwoStrings, applied to three operands.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatThreeStrings(object e, object o, object r)
            {
                return (string)e + (string)o + (string)r;
            }
            /// <summary>
            /// Takes the Color by value and forwards it unchanged to IconDecoder.ColorToString.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object FormatColor(System.Drawing.Color e)
            {
                return IconDecoder.ColorToString(e);
            }
            /// <summary>
            /// Produces padded Base64 without line breaks; every 3 input bytes become 4 characters,
            /// so {1, 2, 3} gives "AQID".
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object EncodeBase64(object e)
            {
                return Convert.ToBase64String((byte[])e);
            }
            /// <summary>
            /// Forwards the writer to ReportDocument.WriteTo.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SaveTextTo(object e, object o)
            {
                ((ReportDocument)e).WriteTo((TextWriter)o);
            }
            /// <summary>
            /// Copies the whole MemoryStream content into a new array, whatever the current
            /// Position is.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CopyMemoryBytes(object e)
            {
                return ((MemoryStream)e).ToArray();
            }
            /// <summary>
            /// Closes the writer through TextWriter.Close.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseWriter(object e)
            {
                ((TextWriter)e).Close();
            }
            /// <summary>
            /// Closes the stream through Stream.Close.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseStream(object e)
            {
                ((Stream)e).Close();
            }
            /// <summary>
            /// Calls the instance method EncryptStreamToBytes on e, passing the MemoryStream and
            /// the flag through unchanged.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ForwardStreamWithFlagA(object e, object o, bool r)
            {
                return ((Crc32Support)e).EncryptStreamToBytes((MemoryStream)o, r);
            }
            /// <summary>
            /// Passes both arguments untouched to the static AlgorithmHolder.ComputeProtectedHash.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ForwardPairOp(object e, object o)
            {
                return AlgorithmHolder.ComputeProtectedHash(e, o);
            }
            /// <summary>
            /// Writes t bytes from array o starting at offset r; if r + t exceeds the array length,
            /// Stream.Write throws ArgumentException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteBytesToStream(object e, object o, int r, int t)
            {
                ((Stream)e).Write((byte[])o, r, t);
            }
            /// <summary>
            /// Drops the last path segment, so "C:\a\b.txt" gives "C:\a"; a root such as "C:\"
            /// gives null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetParentDirectory(object e)
            {
                return Path.GetDirectoryName((string)e);
            }
            /// <summary>
            /// Upper-cases under the current culture, so the same input can give different text on
            /// machines with other cultures, as with the Turkish dotted i.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ToUpperText(object e)
            {
                return ((string)e).ToUpper();
            }
            /// <summary>
            /// Searches using the current culture's comparison; returns -1 when o is absent and 0
            /// when o is empty.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int FindTextIndex(object e, object o)
            {
                return ((string)e).IndexOf((string)o);
            }
            /// <summary>
            /// Length counts UTF-16 code units, not user-visible characters.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetTextLength(object e)
            {
                return ((string)e).Length;
            }
            /// <summary>
            /// Returns the tail from index o; o equal to Length gives "", and a larger or negative
            /// o throws ArgumentOutOfRangeException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object SliceTextFrom(object e, int o)
            {
                return ((string)e).Substring(o);
            }
            /// <summary>
            /// Removes any of the given characters from both ends; a null or empty array trims
            /// whitespace instead.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object TrimChars(object e, object o)
            {
                return ((string)e).Trim((char[])o);
            }
            /// <summary>
            /// An index outside 0 to Length - 1 throws IndexOutOfRangeException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static char GetCharAt(object e, int o)
            {
                return ((string)e)[o];
            }
            /// <summary>
            /// Returns true for paths such as "C:\x" or "\x" and false for relative ones such as
            /// "a\b".
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsRootedPath(object e)
            {
                return Path.IsPathRooted((string)e);
            }
            /// <summary>
            /// Uses the object overload, so null arguments become empty and others go through
            /// ToString, e.g. ("n", 5, null) gives "n5".
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatThreeValues(object e, object o, object r)
            {
                return string.Concat(e, o, r);
            }
            /// <summary>
            /// Removes leading and trailing whitespace only.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object TrimText(object e)
            {
                return ((string)e).Trim();
            }
            /// <summary>
            /// Forwards the string o to ReportDocument.SaveToFile.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AppendText(object e, object o)
            {
                ((ReportDocument)e).SaveToFile((string)o);
            }
            /// <summary>
            /// Returns ParseResult.ResolveName for the given string, typed as object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ResolveNameFrom(object e, object o)
            {
                return ((ParseResult)e).ResolveName((string)o);
            }
            /// <summary>
            /// Returns ExportLogger.GetValue for the given string, typed as object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object TransformTextWith(object e, object o)
            {
                return ((ExportLogger)e).GetValue((string)o);
            }
            /// <summary>
            /// Accepts "true" or "false" in any case with surrounding whitespace; null throws
            /// ArgumentNullException, any other text FormatException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool ParseBool(object e)
            {
                return bool.Parse((string)e);
            }
            /// <summary>
            /// Convert.ToInt32 returns 0 for null, throws FormatException for non-numeric text and
            /// OverflowException beyond int range, e.g. "2147483648".
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ParseInt(object e)
            {
                return Convert.ToInt32((string)e);
            }
            /// <summary>
            /// Forwards the string to AlgorithmHolder.ParseKeyText.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddNamedChild(object e, object o)
            {
                ((AlgorithmHolder)e).ParseKeyText((string)o);
            }
            /// <summary>
            /// Splits on any listed character and keeps empty pieces, so "a,,b" on ',' gives {"a",
            /// "", "b"}; a null or empty separator array splits on whitespace.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object SplitText(object e, object o)
            {
                return ((string)e).Split((char[])o);
            }
            /// <summary>
            /// Hashtable.Add throws ArgumentException for a key already present and
            /// ArgumentNullException for a null key; a null value is allowed.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddTableEntry(object e, object o, object r)
            {
                ((Hashtable)e).Add(o, r);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static Type GetTypeFromHandle(RuntimeTypeHandle e)
            {
                return Type.GetTypeFromHandle(e);
            }
            /// <summary>
            /// Matching is case-sensitive; numeric text and comma-separated names are accepted, and
            /// an unknown name throws ArgumentException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ParseEnumValue(Type e, object o)
            {
                return Enum.Parse(e, (string)o);
            }
            /// <summary>
            /// Ordinal value equality; two nulls compare equal, a null and "" do not.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool TextEquals(object e, object o)
            {
                return (string)e == (string)o;
            }
            /// <summary>
            /// Takes r characters starting at o; o + r past Length throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object SliceTextRange(object e, int o, int r)
            {
                return ((string)e).Substring(o, r);
            }
            /// <summary>
            /// Forwards the untouched object to IconDecoder.ParseColor.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static System.Drawing.Color ParseColor(object e)
            {
                return IconDecoder.ParseColor(e);
            }
            /// <summary>
            /// Inverse of EncodeBase64, so "AQID" gives {1, 2, 3}; malformed input throws
            /// FormatException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object DecodeBase64(object e)
            {
                return Convert.FromBase64String((string)e);
            }
            /// <summary>
            /// Returns 0 for null and throws OverflowException outside 0 to 255, e.g. "256".
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static byte ParseByte(object e)
            {
                return Convert.ToByte((string)e);
            }
            /// <summary>
            /// A negative position throws ArgumentOutOfRangeException, and a non-seekable stream
            /// throws NotSupportedException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamPosition(object e, long o)
            {
                ((Stream)e).Position = o;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ClearTable(object e)
            {
                ((Hashtable)e).Clear();
            }
            /// <summary>
            /// Same shape as ForwardStreamWithFlagA but calls DecryptStreamToBytes on e.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ForwardStreamWithFlagB(object e, object o, bool r)
            {
                return ((Crc32Support)e).DecryptStreamToBytes((MemoryStream)o, r);
            }
            /// <summary>
            /// Non-seekable streams throw NotSupportedException here.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object e)
            {
                return ((Stream)e).Length;
            }
            /// <summary>
            /// Returns the number of bytes actually read, which may be fewer than t and is 0 at end
            /// of stream, so filling a whole buffer needs a loop.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadBytesFromStream(object e, object o, int r, int t)
            {
                return ((Stream)e).Read((byte[])o, r, t);
            }
            /// <summary>
            /// Passes all three arguments to AlgorithmHolder.VerifyProtectedHash and returns its
            /// result.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool ForwardTripleOp(object e, object o, object r)
            {
                return AlgorithmHolder.VerifyProtectedHash(e, o, r);
            }
        }
        /// <summary>
        /// Has no StructLayout attribute, so fields marshal in declared order, and Handle takes 4
        /// or 8 bytes with process bitness.
        /// </summary>
        private struct StorageQuery
        {
            public Crc32Support.StorageQueryType First;
            public Crc32Support.StorageQueryKind Second;
            public IntPtr Handle;
        }
        /// <summary>
        /// Embeds two FixedName buffers inline, so its marshaled size includes both fixed strings.
        /// </summary>
        internal struct Descriptor
        {
            public IntPtr BaseHandle;
            public Crc32Support.FixedName Primary;
            public Crc32Support.FixedName Secondary;
            public int Index;
        }
        /// <summary>
        /// Under the default ANSI marshaling, the two char fields each occupy one byte in the
        /// native layout.
        /// </summary>
        private struct DiskSerialData
        {
            public uint Flags;
            public uint Mode;
            public char Prefix;
            public char Suffix;
            public byte Major;
            public byte Minor;
            public uint Offset;
            public uint Span;
            public uint Stride;
            public uint Count2;
            public Crc32Support.Extension Kind;
            public uint Extent;
            public IntPtr Cookie;
        }
        internal struct FixedName
        {
            /// <summary>
            /// ByValTStr with SizeConst 16 reserves an inline buffer whose last slot holds the
            /// terminator, so at most 15 characters survive marshaling.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Name;
        }
        /// <summary>
        /// Embeds five Descriptor values by value between its scalar fields, so its native size
        /// grows with every field added to Descriptor or FixedName.
        /// </summary>
        internal struct AdapterInfo
        {
            public IntPtr Owner;
            public int Usage;
            /// <summary>
            /// Holds at most 259 characters plus the terminator; longer text is cut off when
            /// marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string ExePath;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
            public string Description;
            public uint Id;
            /// <summary>
            /// When marshaled to native code the array must hold exactly 8 bytes; a different
            /// length makes the marshaler throw ArgumentException.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] Reserved;
            public int Sequence;
            public uint Flags;
            public uint Size;
            public IntPtr BaseAddress;
            public Crc32Support.Descriptor Start;
            public Crc32Support.Descriptor Middle;
            public Crc32Support.Descriptor Last;
            /// <summary>
            /// A bool field marshals by default as a 4-byte Win32 BOOL, not one byte.
            /// </summary>
            public bool IsActive;
            public Crc32Support.Descriptor Extra;
            public Crc32Support.Descriptor Tail;
            public int Depth;
            public int Level;
        }
    }
}
