/*
 * Thin static wrappers around framework calls for strings, streams, text encodings, symmetric
 * ciphers, WMI queries, SHA-256, Base64 and message boxes, plus a few public helpers built from
 * them. Each wrapper takes plain object arguments and casts them to the real type, so a wrong type
 * fails with InvalidCastException inside the wrapper rather than at the caller. The public helpers
 * share one path: turn a string into one byte per char, write the bytes into a fresh MemoryStream,
 * rewind it to position zero, and hand it to an instance step together with the key argument. The
 * byte result is then Base64 encoded, or turned back into a string one char per byte. The static
 * constructor resets the class's string fields to empty and its flags to false before any of this
 * runs.
 */
using System;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace App.Licensing
{
    internal sealed partial class Crc32Support
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string EncryptText(object e, object o)
        {
            // Each char becomes exactly one byte through Convert.ToByte, so only chars 0 to 255
            // pass: "A" (65) becomes byte 65, while a char such as U+0100 (256) throws
            // OverflowException and aborts the method.
            byte[] r = new byte[GetTextLength(e)];
            for (int t = 0; t < GetTextLength(e); t++)
            {
                r[t] = ToByteFromChar(GetCharAt(e, t));
            }
            MemoryStream memoryStream = new MemoryStream();
            WriteStream(memoryStream, r, 0, r.Length);
            // The write leaves the stream positioned at its end, so it is rewound to zero; without
            // this the step would read nothing from the stream.
            SetStreamPosition(memoryStream, 0L);
            Crc32Support support = new Crc32Support();
            // A new Crc32Support instance is created on each call, so no per-call state carries
            // over between calls; the key argument o is passed through unchanged.
            byte[] array2 = (byte[])RunBufferStep(support, memoryStream, o, true);
            // The only difference from EncryptCharsToBase64 is that the Base64 text is passed
            // through ForwardLookup before it is returned.
            return (string)ForwardLookup(ToBase64Text(array2));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string EncryptCharsToBase64(object e, object o)
        {
            // Same char-to-byte rule as EncryptText: any char above 255 makes Convert.ToByte throw
            // OverflowException.
            byte[] r = new byte[GetTextLength(e)];
            for (int t = 0; t < GetTextLength(e); t++)
            {
                r[t] = ToByteFromChar(GetCharAt(e, t));
            }
            MemoryStream memoryStream = new MemoryStream();
            WriteStream(memoryStream, r, 0, r.Length);
            SetStreamPosition(memoryStream, 0L);
            Crc32Support support = new Crc32Support();
            byte[] array2 = (byte[])RunBufferStep(support, memoryStream, o, true);
            // Returns the Base64 text directly, with no further lookup step, so its output can
            // differ from EncryptText's for the same input and key.
            return (string)ToBase64Text(array2);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string DecryptText(object e, object o)
        {
            // The input goes through DecodeBase64 and is not converted from chars, so it is
            // expected in the form the encrypt helpers produce.
            byte[] r = (byte[])DecodeBase64(e);
            MemoryStream memoryStream = new MemoryStream();
            WriteStream(memoryStream, r, 0, r.Length);
            SetStreamPosition(memoryStream, 0L);
            Crc32Support support = new Crc32Support();
            // Uses RunTransformStep where the encrypt helpers use RunBufferStep, with the same
            // rewound stream and the same key argument.
            byte[] array = (byte[])RunTransformStep(support, memoryStream, o, true);
            string text = "";
            for (int num = 0; num < array.Length; num++)
            {
                // The cast (char)array[num] maps each byte 0 to 255 to the char with the same
                // code, for example 72 to 'H', so this inverts the char-to-byte conversion on the
                // encrypt side.
                text = (string)ConcatObjects(text, (object)(char)array[num]);
            }
            return text;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string EncodeCharBytes(object e)
        {
            // Converts the string to bytes one per char, with the same 0 to 255 limit, and hands
            // the array to BytesToText without any cipher step.
            byte[] array = new byte[GetTextLength(e)];
            for (int num = 0; num < GetTextLength(e); num++)
            {
                array[num] = ToByteFromChar(GetCharAt(e, num));
            }
            return (string)BytesToText(array);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string DecryptDecimalCodes(object e)
        {
            // Integer division means only whole three-char groups count: a 7-char input yields 2
            // bytes from offsets 0 and 3, and its last char is ignored; input shorter than 3 chars
            // gives an empty array.
            byte[] array = new byte[GetTextLength(e) / 3];
            for (int num = 0; num < GetTextLength(e) / 3; num++)
            {
                // Each three-char slice starting at num * 3 is handed to ParseByte, so the input
                // is read as fixed-width groups with no separators between them.
                array[num] = ParseByte(SubstringText(e, num * 3, 3));
            }
            MemoryStream memoryStream = new MemoryStream();
            WriteStream(memoryStream, array, 0, array.Length);
            SetStreamPosition(memoryStream, 0L);
            Crc32Support support = new Crc32Support();
            // RunPrimaryStreamStep takes no key argument, unlike the other helpers, and its result
            // replaces the parsed array.
            array = (byte[])RunPrimaryStreamStep(support, memoryStream, true);
            string text = "";
            for (int num7 = 0; num7 < array.Length; num7++)
            {
                // Each output byte goes through ConvertByteToChar and is appended to the result in
                // order.
                text = (string)ConcatObjects(text, (object)ConvertByteToChar(array[num7]));
            }
            return text;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Crc32Support()
        {
            // Called first, before any field is assigned.
            RunExternalInitializer();
            // Every string field is set to "" and every flag to false, in alternating pairs;
            // nothing in this file sets them to anything else.
            labelText = "";
            isReady = false;
            titleText = "";
            isLoaded = false;
            captionText = "";
            Xy4slIGSEN = false;
            noteText = "";
            isVisible = false;
            prefixText = "";
            isCached = false;
            suffixText = "";
            isEnabled = false;
            SIOkksDYLG = "";
            isLocked = false;
            footerText = "";
            isArmed = false;
            tagText = "";
            isReset = false;
            hintText = "";
            isFlagged = false;
            memoText = "";
            H90k5ACYAP = false;
            remarkText = "";
            isMarked = false;
            summaryText = "";
            isHidden = false;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetTextLength(object e)
        {
            // Throws InvalidCastException if e is not a string and NullReferenceException if it is
            // null; the public helpers call this on each loop pass, so it runs once per char.
            return ((string)e).Length;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object e, object o)
        {
            // string.Concat treats a null argument as empty, so ConcatStrings(null, "x") returns
            // "x".
            return string.Concat((string)e, (string)o);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReturnTrue()
        {
            return true;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReturnFalse()
        {
            return false;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunExternalInitializer()
        {
            App.Core.Placeholder.DoNothing();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetStreamLength(object e)
        {
            // Length of the whole stream, independent of the current position; streams that cannot
            // seek throw NotSupportedException.
            return ((Stream)e).Length;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadStream(object e, object o, int r, int t)
        {
            // Returns the number of bytes actually read, which can be fewer than t; 0 means the
            // end of the stream was reached.
            return ((Stream)e).Read((byte[])o, r, t);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteStream(object e, object o, int r, int t)
        {
            ((Stream)e).Write((byte[])o, r, t);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseStream(object e)
        {
            ((Stream)e).Close();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUnicodeEncoding()
        {
            // UTF-16 little-endian, two bytes for each char: "AB" encodes to 4 bytes.
            return Encoding.Unicode;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEncodedBytes(object e, object o)
        {
            return ((Encoding)e).GetBytes((string)o);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetParentDirectory(object e)
        {
            // Path.GetDirectoryName returns null for a root path such as "C:\" and an empty string
            // for a bare file name.
            return Path.GetDirectoryName((string)e);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDirectoryPath(object e)
        {
            // Creates every missing directory along the path and succeeds without error if the
            // directory already exists.
            return Directory.CreateDirectory((string)e);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object DecodeBytes(object e, object o, int r, int t)
        {
            return ((Encoding)e).GetString((byte[])o, r, t);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static char GetCharAt(object e, int o)
        {
            // Throws IndexOutOfRangeException when o is outside 0 to Length - 1.
            return ((string)e)[o];
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static byte ToByteFromChar(char e)
        {
            // Throws OverflowException for chars above 255, so it is the check that limits the
            // byte conversions above to that range.
            return Convert.ToByte(e);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCipherMode(object e, CipherMode o)
        {
            ((SymmetricAlgorithm)e).Mode = o;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateEncryptorFor(object e, object o, object r)
        {
            // The key o and IV r are passed explicitly; a key of a size the algorithm does not
            // support makes this throw CryptographicException.
            return ((SymmetricAlgorithm)e).CreateEncryptor((byte[])o, (byte[])r);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToByteArray(object e)
        {
            // ToArray copies the stream's contents from position zero regardless of the current
            // position and still works after the stream is closed.
            return ((MemoryStream)e).ToArray();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FlushCryptoStream(object e)
        {
            ((CryptoStream)e).FlushFinalBlock();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatFour(object e, object o, object r, object t)
        {
            // Like ConcatStrings, any null part counts as empty.
            return string.Concat((string)e, (string)o, (string)r, (string)t);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessage(object e)
        {
            // Blocks the calling thread until the user closes the box.
            return MessageBox.Show((string)e);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDecryptorFor(object e, object o, object r)
        {
            return ((SymmetricAlgorithm)e).CreateDecryptor((byte[])o, (byte[])r);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetManagementInstances(object e)
        {
            // Runs a WMI query for every instance of the class held by the ManagementClass; the
            // returned collection is enumerated with GetCollectionEnumerator, MoveNextItem and
            // GetCurrentObject.
            return ((ManagementClass)e).GetInstances();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCollectionEnumerator(object e)
        {
            return ((ManagementObjectCollection)e).GetEnumerator();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentObject(object e)
        {
            return ((ManagementObjectCollection.ManagementObjectEnumerator)e).Current;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProperties(object e)
        {
            return ((ManagementBaseObject)e).Properties;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPropertyByName(object e, object o)
        {
            // Looks up a property by name; a name the object does not have throws
            // ManagementException.
            return ((PropertyDataCollection)e)[(string)o];
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPropertyValue(object e)
        {
            // Can be null when the WMI property has no value, so callers must handle null before
            // casting.
            return ((PropertyData)e).Value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteRecord(object e, object o, object r, object t)
        {
            ((Crc32Support.ExportLogger)e).l36xy2hycM((string)o, (string)r, (string)t);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BuildReport(object e)
        {
            return ((Crc32Support.ReportDocument)e).GetResult();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SendToRecordWriter(object e, object o)
        {
            ((Crc32Support.ParseResult)e).AGLr3Ia1ia((Crc32Support.ExportLogger)o);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool MoveNextItem(object e)
        {
            // Must return true before GetCurrentObject is read; false means every instance has
            // been visited.
            return ((ManagementObjectCollection.ManagementObjectEnumerator)e).MoveNext();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object e)
        {
            ((IDisposable)e).Dispose();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteReportTo(object e, object o)
        {
            ((Crc32Support.ReportDocument)e).NA0VligJpW((TextWriter)o);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateSha256()
        {
            // SHA-256 digests are always 32 bytes long, whatever the input length.
            return SHA256.Create();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ComputeHashBytes(object e, object o)
        {
            return ((HashAlgorithm)e).ComputeHash((byte[])o);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BytesToText(object e)
        {
            return yNqshjiFeN(e);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ReverseArray(object e)
        {
            // Reverses the array in place and returns nothing, so the caller's array itself
            // changes.
            Array.Reverse((Array)e);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToBase64Text(object e)
        {
            // Every 3 bytes become 4 chars, with '=' padding at the end: 32 bytes give a 44-char
            // string.
            return Convert.ToBase64String((byte[])e);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchPrimaryValue()
        {
            return MgYsGmfMcP();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatValue(object e)
        {
            // Delegates to ExportState.ExportObject and returns its result unchanged.
            return Crc32Support.ExportState.ExportObject(e);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDefaultValue()
        {
            // This wrapper and the other Read...Value wrappers each return whatever the member
            // they call returns, with no caching, so each call runs that member again.
            return pH0sFuE8ty();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadAltValue()
        {
            return dyssOOYvHl();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadThirdValue()
        {
            return lSAsDClRpq();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadFourthValue()
        {
            return acIsmvRCBc();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadFifthValue()
        {
            return mFls4DBg2Y();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadSixthValue()
        {
            return HD7sfuStJl();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadSeventhValue()
        {
            return X83sopxDqq();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadEighthValue()
        {
            return ouhsc1xKKe();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMachineKeyStore(bool e)
        {
            // This is a process-wide static setting; it affects every RSACryptoServiceProvider
            // created afterwards, not just one instance.
            RSACryptoServiceProvider.UseMachineKeyStore = e;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatThree(object e, object o, object r)
        {
            return string.Concat((string)e, (string)o, (string)r);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadNinthValue()
        {
            return itwsN2wLMl();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadTenthValue()
        {
            return fFestwXYI9();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object e, object o)
        {
            // Ordinal, case-sensitive comparison that accepts nulls: two nulls are equal, and null
            // never equals "".
            return (string)e == (string)o;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int FindSubstringIndex(object e, object o)
        {
            // Culture-sensitive search; returns -1 when not found and 0 when o is empty.
            return ((string)e).IndexOf((string)o);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToUpperText(object e)
        {
            // Uses the current culture's casing rules, so the result for some letters depends on
            // the machine's culture setting.
            return ((string)e).ToUpper();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitByChars(object e, object o)
        {
            // Empty entries are kept, so "a,,b" split on ',' gives three parts; a null or empty
            // separator array splits on whitespace instead.
            return ((string)e).Split((char[])o);
        }
    }
}
