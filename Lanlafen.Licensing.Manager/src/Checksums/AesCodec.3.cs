/*
 * Collects AesCodec helpers that each wrap one framework or class call behind object-typed
 * parameters, plus a nested StringCodec that turns a decoder result into a grouped string. Each
 * wrapper casts its object arguments to the expected type, makes one call and returns the result
 * as object, so a wrong runtime type shows up as an InvalidCastException at the cast. The first,
 * second, third and sixth StringCodec variants fetch a string from a decoder chosen by four flags
 * and derive two byte arrays from it. They format every byte into one long string, cut its leading
 * twenty characters into five groups of four, and join the groups with separator pieces from
 * StringLookup.LiteralTable. The fourth and fifth variants skip this shaping and return the
 * decoder string unchanged.
 */
using System;
using System.Collections;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
namespace Checksums
{
    internal sealed partial class AesCodec
    {
        #region Class Methods
        /// <summary>
        /// Each wrapper here is marked NoInlining so it stays a separate call frame. The string
        /// wrappers accept a null cast but then throw a NullReferenceException when the method is
        /// invoked on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ToUpperCase(object text) { return ((string)text).ToUpper(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object SplitByChars(object text, object separators) { return ((string)text).Split((char[])separators); }
        /// <summary>
        /// Get runs the searcher's WMI query and returns a ManagementObjectCollection typed as
        /// object, so callers must cast it back before enumerating.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object QueryManagementObjects(object searcher) { return ((ManagementObjectSearcher)searcher).Get(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetManagementProperty(object managementObject, object propertyName) { return ((ManagementBaseObject)managementObject)[(string)propertyName]; }
        /// <summary>
        /// The string inequality operator compares by value, ordinally; two nulls count as equal
        /// and give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool NotEqualStrings(object left, object right) { return (string)left != (string)right; }
        /// <summary>
        /// Returns the zero-based index at which ArrayList placed the item, for example 0 for the
        /// first item added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int AddToList(object list, object item) { return ((ArrayList)list).Add(item); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetListEnumerator(object list) { return ((ArrayList)list).GetEnumerator(); }
        /// <summary>
        /// Reading Current is valid only after MoveNextElement has returned true. Before the first
        /// MoveNext or after the end, the ArrayList enumerator throws InvalidOperationException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetEnumeratorCurrent(object enumerator) { return ((IEnumerator)enumerator).Current; }
        /// <summary>
        /// Convert.ToChar(int) throws OverflowException below 0 or above 65535; for example, 65
        /// gives 'A'.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static char IntToChar(int value) { return Convert.ToChar(value); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object TrimString(object text) { return ((string)text).Trim(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool MoveNextElement(object enumerator) { return ((IEnumerator)enumerator).MoveNext(); }
        /// <summary>
        /// Returns whatever DriveInfoReader.ReadDiskId produces, typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ResolveBootstrapValue() { return DriveInfoReader.ReadDiskId(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ReplaceText(object text, object oldValue, object newValue) { return ((string)text).Replace((string)oldValue, (string)newValue); }
        /// <summary>
        /// Returns whatever AdapterInfoReader.GetAdapterName produces, typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ResolveSecondaryValue() { return AdapterInfoReader.GetAdapterName(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object InvokeLocalProxy() { return jqxE0RQYbn(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object InvokeProxyDefault() { return DfNEJ6v9LD(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object InvokeProxyAlternate() { return DnIEiKXk74(); }
        /// <summary>
        /// string.Concat treats null elements as empty; the outer string cast only restates the
        /// return type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ConcatStringArray(object parts) { return (string)string.Concat((string[])parts); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object InvokeProxyThird() { return y7kEyv3Yss(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object InvokeProxyFourth() { return xdtEt4bD9d(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object InvokeProxyFifth() { return oVhEdTcSnj(); }
        /// <summary>
        /// Throws ArgumentOutOfRangeException when start or length is negative or start plus length
        /// exceeds the text length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object SubstringAt(object text, int start, int length) { return ((string)text).Substring(start, length); }
        /// <summary>
        /// Parses decimal text using the current culture. A null string gives 0, "255" gives 255,
        /// and "256" throws OverflowException; non-numeric text throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static byte ParseByte(object text) { return Convert.ToByte((string)text); }
        /// <summary>
        /// Values outside 0 to 255 throw OverflowException, for example 300.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static byte IntToByte(int value) { return Convert.ToByte(value); }
        /// <summary>
        /// Sets the MemoryStream position where the next read or write begins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetStreamPosition(object stream, long position) { ((Stream)stream).Position = position; }
        /// <summary>
        /// Forwards to DecryptToBytes, passing the flag unchanged. TransformStreamAlternate,
        /// DecryptBlock and ProcessBlock below likewise forward to EncryptStream,
        /// EncryptStreamWithIv and EncryptStreamToBytes, so behaviour follows those targets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object TransformStream(object codec, object stream, bool flag) { return ((AesCodec)codec).DecryptToBytes((MemoryStream)stream, flag); }
        /// <summary>
        /// Convert.ToInt32 on a null string returns 0 rather than throwing; text outside the Int32
        /// range throws OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int ParseInt(object text) { return Convert.ToInt32((string)text); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object TransformStreamAlternate(object codec, object stream, bool flag) { return ((AesCodec)codec).EncryptStream((MemoryStream)stream, flag); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ResolveFallback(object value) { return fekEZR1i3N(value); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object DecryptBlock(object codec, object stream, object data, bool flag) { return ((AesCodec)codec).EncryptStreamWithIv((MemoryStream)stream, (byte[])data, flag); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ResolveHelper(object value) { return yw4EIWp79B(value); }
        /// <summary>
        /// Text that is not valid Base64 throws FormatException; the byte[] cast matches what
        /// FromBase64String already returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object FromBase64(object text) { return (byte[])Convert.FromBase64String((string)text); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ProcessBlock(object codec, object stream, object data, bool flag) { return ((AesCodec)codec).EncryptStreamToBytes((MemoryStream)stream, (byte[])data, flag); }
        /// <summary>
        /// string.Concat(object, object) calls ToString on each argument and treats null as empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ConcatObjects(object first, object second) { return string.Concat(first, second); }
        /// <summary>
        /// Every byte value from 0 to 255 maps to a char from U+0000 to U+00FF, so this conversion
        /// cannot overflow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static char ByteToChar(byte value) { return Convert.ToChar(value); }
        internal partial class StringCodec
        {
            internal static object CachedResult;
            internal static bool IsReady, HasLoaded, IsDirty, IsDecoding;
            /// <summary>
            /// Shared shape for the first, second, third and sixth variants: decode, derive two
            /// byte arrays, format, truncate, then group. Any change to the slice offsets must keep
            /// them consistent with the 20-character cut.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] internal static string DecodeFirstVariant(bool first, bool second, bool third, bool fourth)
            {
                string text = default(string);
                byte[] hashBytes = default(byte[]), textBytes = default(byte[]);
                int i = default(int), j = default(int);
                string[] parts = default(string[]);
                // The four flags are passed straight to InvokeDecoderBase, which chooses the
                // source string.
                text = (string)InvokeDecoderBase(first, second, third, fourth);
                // Both byte arrays must be derived from the decoded text before text is reused as
                // the accumulator below.
                hashBytes = (byte[])ToByteArray(text);
                ResetState();
                textBytes = (byte[])StringToBytes(text);
                // From here on, text holds the formatted output, so the decoded string is no
                // longer available.
                text = "";
                for (i = 0; i < textBytes.Length; i++)
                {
                    // textBytes is formatted before hashBytes, so the leading characters kept
                    // later come from textBytes first. hashBytes contributes only if the textBytes
                    // output is shorter than twenty characters.
                    text = (string)ConcatStrings(text, textBytes[i].ToString(StringLookup.LiteralTable.GetString(8862)));
                }
                for (j = 0; j < hashBytes.Length; j++)
                {
                    text = (string)ConcatStrings(text, hashBytes[j].ToString(StringLookup.LiteralTable.GetString(8870)));
                }
                // Twenty characters are exactly what the five 4-character slices at offsets 0, 4,
                // 8, 12 and 16 cover.
                text = (string)SliceText(text, 0, 20);
                // Even slots take the groups and odd slots take separator pieces. For groups G1 to
                // G5, the join yields G1, sep, G2, sep, G3, sep, G4, sep, G5 in that order.
                parts = new string[9];
                parts[0] = (string)SliceText(text, 0, 4);
                parts[1] = StringLookup.LiteralTable.GetString(8878);
                parts[2] = (string)SliceText(text, 4, 4);
                parts[3] = StringLookup.LiteralTable.GetString(8884);
                parts[4] = (string)SliceText(text, 8, 4);
                parts[5] = StringLookup.LiteralTable.GetString(8890);
                parts[6] = (string)SliceText(text, 12, 4);
                parts[7] = StringLookup.LiteralTable.GetString(8896);
                parts[8] = (string)SliceText(text, 16, 4);
                text = (string)JoinStrings(parts);
                return text;
            }
            /// <summary>
            /// Same pipeline as DecodeFirstVariant, but the source string comes from
            /// InvokeDecoderOne and the format and separator pieces use their own table indices.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] internal static string DecodeSecondVariant(bool first, bool second, bool third, bool fourth)
            {
                string text = default(string);
                byte[] hashBytes = default(byte[]), textBytes = default(byte[]);
                int i = default(int), j = default(int);
                string[] parts = default(string[]);
                text = (string)InvokeDecoderOne(first, second, third, fourth);
                hashBytes = (byte[])ToByteArray(text);
                ResetState();
                textBytes = (byte[])StringToBytes(text);
                text = "";
                for (i = 0; i < textBytes.Length; i++)
                {
                    text = (string)ConcatStrings(text, textBytes[i].ToString(StringLookup.LiteralTable.GetString(8902)));
                }
                for (j = 0; j < hashBytes.Length; j++)
                {
                    text = (string)ConcatStrings(text, hashBytes[j].ToString(StringLookup.LiteralTable.GetString(8910)));
                }
                text = (string)SliceText(text, 0, 20);
                parts = new string[9];
                parts[0] = (string)SliceText(text, 0, 4);
                parts[1] = StringLookup.LiteralTable.GetString(8918);
                parts[2] = (string)SliceText(text, 4, 4);
                parts[3] = StringLookup.LiteralTable.GetString(8924);
                parts[4] = (string)SliceText(text, 8, 4);
                parts[5] = StringLookup.LiteralTable.GetString(8930);
                parts[6] = (string)SliceText(text, 12, 4);
                parts[7] = StringLookup.LiteralTable.GetString(8936);
                parts[8] = (string)SliceText(text, 16, 4);
                text = (string)JoinStrings(parts);
                return text;
            }
            /// <summary>
            /// Same pipeline as DecodeFirstVariant, but the source string comes from
            /// InvokeDecoderTwo and the format and separator pieces use their own table indices.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] internal static string DecodeThirdVariant(bool first, bool second, bool third, bool fourth)
            {
                string text = default(string);
                byte[] hashBytes = default(byte[]), textBytes = default(byte[]);
                int i = default(int), j = default(int);
                string[] parts = default(string[]);
                text = (string)InvokeDecoderTwo(first, second, third, fourth);
                hashBytes = (byte[])ToByteArray(text);
                ResetState();
                textBytes = (byte[])StringToBytes(text);
                text = "";
                for (i = 0; i < textBytes.Length; i++)
                {
                    text = (string)ConcatStrings(text, textBytes[i].ToString(StringLookup.LiteralTable.GetString(8942)));
                }
                for (j = 0; j < hashBytes.Length; j++)
                {
                    text = (string)ConcatStrings(text, hashBytes[j].ToString(StringLookup.LiteralTable.GetString(8950)));
                }
                text = (string)SliceText(text, 0, 20);
                parts = new string[9];
                parts[0] = (string)SliceText(text, 0, 4);
                parts[1] = StringLookup.LiteralTable.GetString(8958);
                parts[2] = (string)SliceText(text, 4, 4);
                parts[3] = StringLookup.LiteralTable.GetString(8964);
                parts[4] = (string)SliceText(text, 8, 4);
                parts[5] = StringLookup.LiteralTable.GetString(8970);
                parts[6] = (string)SliceText(text, 12, 4);
                parts[7] = StringLookup.LiteralTable.GetString(8976);
                parts[8] = (string)SliceText(text, 16, 4);
                text = (string)JoinStrings(parts);
                return text;
            }
            /// <summary>
            /// Returns the InvokeDecoderThree result as is, with no byte formatting or grouping.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] internal static string DecodeFourthVariant(bool first, bool second, bool third, bool fourth)
            {
                return (string)InvokeDecoderThree(first, second, third, fourth);
            }
            /// <summary>
            /// Returns the InvokeDecoderFour result as is, with no byte formatting or grouping.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] internal static string DecodeFifthVariant(bool first, bool second, bool third, bool fourth)
            {
                return (string)InvokeDecoderFour(first, second, third, fourth);
            }
            /// <summary>
            /// Uses the same base decoder as DecodeFirstVariant. The second byte array comes from
            /// DecodeBytes instead of ToByteArray, so only that array and the table indices differ.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] internal static string DecodeSixthVariant(bool first, bool second, bool third, bool fourth)
            {
                string text = default(string);
                byte[] hashBytes = default(byte[]), textBytes = default(byte[]);
                int i = default(int), j = default(int);
                string[] parts = default(string[]);
                text = (string)InvokeDecoderBase(first, second, third, fourth);
                hashBytes = (byte[])DecodeBytes(text);
                ResetState();
                textBytes = (byte[])StringToBytes(text);
                text = "";
                for (i = 0; i < textBytes.Length; i++)
                {
                    text = (string)ConcatStrings(text, textBytes[i].ToString(StringLookup.LiteralTable.GetString(8982)));
                }
                for (j = 0; j < hashBytes.Length; j++)
                {
                    text = (string)ConcatStrings(text, hashBytes[j].ToString(StringLookup.LiteralTable.GetString(8990)));
                }
                // The same twenty-character cut and five-group layout as the first variant applies
                // here.
                text = (string)SliceText(text, 0, 20);
                parts = new string[9];
                parts[0] = (string)SliceText(text, 0, 4);
                parts[1] = StringLookup.LiteralTable.GetString(8998);
                parts[2] = (string)SliceText(text, 4, 4);
                parts[3] = StringLookup.LiteralTable.GetString(9004);
                parts[4] = (string)SliceText(text, 8, 4);
                parts[5] = StringLookup.LiteralTable.GetString(9010);
                parts[6] = (string)SliceText(text, 12, 4);
                parts[7] = StringLookup.LiteralTable.GetString(9016);
                parts[8] = (string)SliceText(text, 16, 4);
                text = (string)JoinStrings(parts);
                return text;
            }
        }
        #endregion
    }
}
