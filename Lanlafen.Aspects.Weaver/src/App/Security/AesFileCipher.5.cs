/*
 * Offers static helpers that take loosely typed object arguments, cast them to concrete types and
 * pass them to string, Convert, ArrayList, IEnumerator, Stream and WMI calls. Other helpers
 * forward to the nested serial-number and adapter readers, to parameterless sibling methods, and
 * to an AesFileCipher instance's stream methods. Because every helper is marked NoInlining, each
 * call keeps its own stack frame. The nested ColorCodec turns a flag-selected string into two byte
 * arrays. It renders them as text, keeps the first twenty characters, and splits that text into
 * five four-character groups joined by four separators from the message table.
 */
#pragma warning disable 1591

namespace App.Security
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Management;
    using System.Runtime.CompilerServices;

    internal sealed partial class AesFileCipher
    {
        /// <summary>
        /// IndexOf(string) compares using the current culture. It returns -1 when o is not found
        /// and 0 when o is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int IndexOfString(object e, object o) { return ((string)e).IndexOf((string)o); }


        /// <summary>
        /// ToUpper() follows the current culture, so the result can change with the thread's
        /// locale.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToUpperString(object e) { return ((string)e).ToUpper(); }


        /// <summary>
        /// If o is null or an empty array, Split breaks the text on whitespace.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SplitString(object e, object o) { return ((string)e).Split((char[])o); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWmiObjects(object e) { return ((ManagementObjectSearcher)e).Get(); }


        /// <summary>
        /// The indexer looks the property up by name and throws a ManagementException if the object
        /// has no property with that name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWmiProperty(object e, object o) { return ((ManagementBaseObject)e)[(string)o]; }


        /// <summary>
        /// The string != operator compares values, not references, so two null arguments count as
        /// equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringNotEquals(object e, object o) { return (string)e != (string)o; }


        /// <summary>
        /// Returns the index the item was stored at, which equals the list's count before the add.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AddToArrayList(object e, object o) { return ((ArrayList)e).Add(o); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetArrayListEnumerator(object e) { return ((ArrayList)e).GetEnumerator(); }


        /// <summary>
        /// An ArrayList enumerator throws InvalidOperationException here unless MoveEnumeratorNext
        /// has just returned true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEnumeratorCurrent(object e) { return ((IEnumerator)e).Current; }


        /// <summary>
        /// Convert.ToChar(int) throws OverflowException for values outside 0 to 65535.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static char IntToChar(int e) { return System.Convert.ToChar(e); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimString(object e) { return ((string)e).Trim(); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveEnumeratorNext(object e) { return ((IEnumerator)e).MoveNext(); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSharedValue() { return AesFileCipher.DeviceIoNative.ReadSerialNumber(); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReplaceString(object e, object o, object r) { return ((string)e).Replace((string)o, (string)r); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBuiltText() { return AesFileCipher.NetworkAdapterReader.GetMacAddress(); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ForwardToPrimary() { return ReadDeferredValue(); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ForwardToSecondary() { return ResolveCachedValue(); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ForwardToTertiary() { return ResolveDelayedValue(); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object e) { return string.Concat((string[])e); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ForwardToQuaternary() { return GetQuaternaryValue(); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ForwardToQuinary() { return QueryWmiAlternateValue(); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ForwardToSenary() { return GetFirstNonEmptyValue(); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringAt(object e, int o, int r) { return ((string)e).Substring(o, r); }


        /// <summary>
        /// Convert.ToByte returns 0 for a null string. It throws FormatException for non-numeric
        /// text and OverflowException for values outside 0 to 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte ParseByte(object e) { return System.Convert.ToByte((string)e); }


        /// <summary>
        /// Throws OverflowException for values outside 0 to 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte IntToByte(int e) { return System.Convert.ToByte(e); }


        /// <summary>
        /// Setting Position to a negative value throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStreamPosition(object e, long o) { ((Stream)e).Position = o; }


        /// <summary>
        /// e must be an AesFileCipher instance. Despite this helper's name, the call goes to
        /// DecryptStream with the MemoryStream and the flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadEntryFromStream(object e, object o, bool r) { return ((AesFileCipher)e).DecryptStream((MemoryStream)o, r); }


        /// <summary>
        /// Convert.ToInt32 returns 0 for null and throws on non-numeric or out-of-range text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt(object e) { return System.Convert.ToInt32((string)e); }


        /// <summary>
        /// This helper goes to EncryptStream, even though its name suggests a read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadStreamValue(object e, object o, bool r) { return ((AesFileCipher)e).EncryptStream((MemoryStream)o, r); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ForwardToSenaryAlt(object e) { return BytesToDecimalString(e); }


        /// <summary>
        /// The byte array r is passed to EncryptStreamWithKey as its key argument, together with
        /// the stream and the flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ProcessStreamBlock(object e, object o, object r, bool t) { return ((AesFileCipher)e).EncryptStreamWithKey((MemoryStream)o, (byte[])r, t); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ForwardToSeptenary(object e) { return ConvertSeptenaryValue(e); }


        /// <summary>
        /// Throws ArgumentNullException for null and FormatException when the text is not valid
        /// Base64.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FromBase64(object e) { return System.Convert.FromBase64String((string)e); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ProcessStreamChunk(object e, object o, object r, bool t) { return ((AesFileCipher)e).TransformStreamToBytes((MemoryStream)o, (byte[])r, t); }


        /// <summary>
        /// string.Concat(object, object) treats a null argument as empty text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatObjects(object e, object o) { return string.Concat(e, o); }


        /// <summary>
        /// Every byte value from 0 to 255 maps to the char with the same code, so this conversion
        /// cannot overflow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static char ByteToChar(byte e) { return System.Convert.ToChar(e); }


        internal partial class ColorCodec
        {
            /// <summary>
            /// Static state shared by every caller of ColorCodec in the process.
            /// </summary>
            internal static object CachedValue;
            internal static bool IsInitialized;
            internal static bool IsCached;
            internal static bool IsFinished;
            internal static bool HasCompleted;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string DecodeFirstVariant(bool e, bool o, bool r, bool t)
            {
                // The four flags choose how GetRawKey produces the source string. Each variant
                // method differs only in this first call and in its table indices.
                string key = (string)GetRawKey(e, o, r, t);
                byte[] firstBytes = (byte[])ConvertToBytes(key);
                // Runs between the two conversions, so GetBytes2 always sees the state it leaves
                // behind.
                ResetState2();
                byte[] secondBytes = (byte[])GetBytes2(key);
                // The variable is reused to collect the text, so it must be emptied before the
                // loops append to it.
                key = "";
                // The bytes from GetBytes2 are appended first, even though they were produced
                // second. Swapping the two loops would change the resulting string.
                for (int i = 0; i < secondBytes.Length; i++)
                {
                    // Each byte is formatted with a format string from the message table, so the
                    // characters per byte depend on that table entry.
                    key = (string)ConcatTwo(key, secondBytes[i].ToString(ResourceLookup.MessageTable.GetString(7554)));
                }
                for (int i = 0; i < firstBytes.Length; i++)
                {
                    key = (string)ConcatTwo(key, firstBytes[i].ToString(ResourceLookup.MessageTable.GetString(7562)));
                }
                // Only the first twenty characters are kept. The calls at offsets 0, 4, 8, 12 and
                // 16, each with length 4, then tile exactly those twenty.
                key = (string)SubstringOf(key, 0, 20);
                // Even slots hold the text groups and odd slots hold separators from the table.
                // For kept text ABCDEFGHIJKLMNOPQRST the groups are ABCD, EFGH, IJKL, MNOP and
                // QRST.
                string[] parts = new string[9];
                parts[0] = (string)SubstringOf(key, 0, 4);
                parts[1] = ResourceLookup.MessageTable.GetString(7570);
                parts[2] = (string)SubstringOf(key, 4, 4);
                parts[3] = ResourceLookup.MessageTable.GetString(7576);
                parts[4] = (string)SubstringOf(key, 8, 4);
                parts[5] = ResourceLookup.MessageTable.GetString(7582);
                parts[6] = (string)SubstringOf(key, 12, 4);
                parts[7] = ResourceLookup.MessageTable.GetString(7588);
                parts[8] = (string)SubstringOf(key, 16, 4);
                return (string)ConcatAll(parts);
            }


            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string DecodeSecondVariant(bool e, bool o, bool r, bool t)
            {
                // Follows the same steps as DecodeFirstVariant, but takes its source from
                // InvokeFlagOperationA and its formats and separators from a different set of
                // table entries.
                string key = (string)InvokeFlagOperationA(e, o, r, t);
                byte[] firstBytes = (byte[])ConvertToBytes(key);
                ResetState2();
                byte[] secondBytes = (byte[])GetBytes2(key);
                key = "";
                for (int i = 0; i < secondBytes.Length; i++)
                {
                    key = (string)ConcatTwo(key, secondBytes[i].ToString(ResourceLookup.MessageTable.GetString(7594)));
                }
                for (int i = 0; i < firstBytes.Length; i++)
                {
                    key = (string)ConcatTwo(key, firstBytes[i].ToString(ResourceLookup.MessageTable.GetString(7602)));
                }
                key = (string)SubstringOf(key, 0, 20);
                string[] parts = new string[9];
                parts[0] = (string)SubstringOf(key, 0, 4);
                parts[1] = ResourceLookup.MessageTable.GetString(7610);
                parts[2] = (string)SubstringOf(key, 4, 4);
                parts[3] = ResourceLookup.MessageTable.GetString(7616);
                parts[4] = (string)SubstringOf(key, 8, 4);
                parts[5] = ResourceLookup.MessageTable.GetString(7622);
                parts[6] = (string)SubstringOf(key, 12, 4);
                parts[7] = ResourceLookup.MessageTable.GetString(7628);
                parts[8] = (string)SubstringOf(key, 16, 4);
                return (string)ConcatAll(parts);
            }


            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string DecodeThirdVariant(bool e, bool o, bool r, bool t)
            {
                // Takes its source from InvokeFlagOperationB. The rest repeats the two-array,
                // twenty-character, five-group layout used by the variants above.
                string key = (string)InvokeFlagOperationB(e, o, r, t);
                byte[] firstBytes = (byte[])ConvertToBytes(key);
                ResetState2();
                byte[] secondBytes = (byte[])GetBytes2(key);
                key = "";
                for (int i = 0; i < secondBytes.Length; i++)
                {
                    key = (string)ConcatTwo(key, secondBytes[i].ToString(ResourceLookup.MessageTable.GetString(7634)));
                }
                for (int i = 0; i < firstBytes.Length; i++)
                {
                    key = (string)ConcatTwo(key, firstBytes[i].ToString(ResourceLookup.MessageTable.GetString(7642)));
                }
                key = (string)SubstringOf(key, 0, 20);
                string[] parts = new string[9];
                parts[0] = (string)SubstringOf(key, 0, 4);
                parts[1] = ResourceLookup.MessageTable.GetString(7650);
                parts[2] = (string)SubstringOf(key, 4, 4);
                parts[3] = ResourceLookup.MessageTable.GetString(7656);
                parts[4] = (string)SubstringOf(key, 8, 4);
                parts[5] = ResourceLookup.MessageTable.GetString(7662);
                parts[6] = (string)SubstringOf(key, 12, 4);
                parts[7] = ResourceLookup.MessageTable.GetString(7668);
                parts[8] = (string)SubstringOf(key, 16, 4);
                return (string)ConcatAll(parts);
            }


            /// <summary>
            /// Unlike the three variants above, this returns the flag-selected string as is, with
            /// no byte conversion or grouping.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string DecodeDefault(bool e, bool o, bool r, bool t) { return (string)InvokeFlagOperationC(e, o, r, t); }


            /// <summary>
            /// Also returns its source string unchanged, taken here from InvokeFlagOperationD.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string DecodeFallback(bool e, bool o, bool r, bool t) { return (string)InvokeFlagOperationD(e, o, r, t); }
        }
    }
}
