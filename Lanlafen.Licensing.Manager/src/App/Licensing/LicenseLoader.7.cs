/*
 * Thin helpers that take `object` arguments, cast them to concrete string, stream, encoding,
 * cryptography, WMI and licensing types, and forward to one library call or one other member. The
 * public encrypt and decode methods share one pipeline: turn the text into bytes, write them into
 * a `MemoryStream`, rewind it, and hand the stream to a transform method on a new `LicenseLoader`
 * instance. The static constructor runs bootstrap initialization before it sets the cached strings
 * to empty and clears the boolean flags. Several parameterless getters each forward to one
 * resolver and add no caching of their own.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

using System.Windows.Forms;
using System.Management;
using System.Runtime.CompilerServices;

namespace App.Licensing
{
    sealed partial class LicenseLoader
    {
        /// <summary>
        /// Maps each char of the text to one byte, copies the bytes into a rewound `MemoryStream`,
        /// and passes the stream and key to `InvokeKeyedTransform` on a fresh instance with the
        /// flag set to true. The result is Base64-encoded and then passed through `ResolveValue`
        /// before it is returned. For example, "AB" becomes bytes 65 and 66 before the transform
        /// runs.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string EncryptStringToBase64(object text, object key)
        {
            // The text must be a string, or the cast in `GetStringLength` throws
            // `InvalidCastException`. The length is read again on every loop test.
            byte[] buffer = new byte[GetStringLength(text)];
            for (int index = 0; index < GetStringLength(text); index++)
            {
                buffer[index] = ToByteFromChar(GetCharAt(text, index));
            }
            MemoryStream stream = new MemoryStream();
            WriteStream(stream, buffer, 0, buffer.Length);
            // After the write, the position sits at the end of the stream, so without this rewind
            // a reader of the stream would get no data.
            SetStreamPosition(stream, 0L);
            LicenseLoader loader = new LicenseLoader();
            byte[] result = (byte[])InvokeKeyedTransform(loader, stream, key, true);
            return (string)ResolveValue(ToBase64(result));
        }
        /// <summary>
        /// Runs the same char-to-byte, stream and keyed-transform steps as `EncryptStringToBase64`,
        /// but returns the Base64 text directly without `ResolveValue`. Only the key is passed to
        /// the transform, with no separate IV argument.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string EncryptStringWithIv(object text, object key)
        {
            byte[] buffer = new byte[GetStringLength(text)];
            for (int index = 0; index < GetStringLength(text); index++)
            {
                buffer[index] = ToByteFromChar(GetCharAt(text, index));
            }
            MemoryStream stream = new MemoryStream();
            WriteStream(stream, buffer, 0, buffer.Length);
            SetStreamPosition(stream, 0L);
            LicenseLoader loader = new LicenseLoader();
            byte[] result = (byte[])InvokeKeyedTransform(loader, stream, key, true);
            return (string)ToBase64(result);
        }
        /// <summary>
        /// Reverses the encrypt pipeline: Base64 text is decoded to bytes, loaded into a rewound
        /// stream, and run through `InvokeKeyedTransformAlt`. Each output byte then becomes the
        /// char with the same code, so byte 72 yields 'H'.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string DecryptBase64ToString(object encoded, object key)
        {
            byte[] buffer = (byte[])DecodeBase64(encoded);
            MemoryStream stream = new MemoryStream();
            WriteStream(stream, buffer, 0, buffer.Length);
            SetStreamPosition(stream, 0L);
            LicenseLoader loader = new LicenseLoader();
            byte[] plain = (byte[])InvokeKeyedTransformAlt(loader, stream, key, true);
            // Zero output bytes leave this empty string as the result.
            string result = "";
            for (int index = 0; index < plain.Length; index++)
            {
                // Each `ConcatPair` call builds a new string, so the total work grows with the
                // square of the output length.
                result = (string)ConcatPair(result, (char)plain[index]);
            }
            return result;
        }
        /// <summary>
        /// Uses the same one-byte-per-char conversion as the encrypt methods, but applies no key or
        /// stream transform; the bytes go to `ConvertToString`, which forwards to
        /// `ToCompressedString`.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string EncodeBytesToBase64(object text)
        {
            byte[] buffer = new byte[GetStringLength(text)];
            for (int index = 0; index < GetStringLength(text); index++)
            {
                buffer[index] = ToByteFromChar(GetCharAt(text, index));
            }
            return (string)ConvertToString(buffer);
        }
        /// <summary>
        /// Reads the text in groups of three chars, and `StringToByte` turns each group into one
        /// byte. The length is divided by 3 with integer division, so a 9-char or a 10-char input
        /// both yield 3 bytes, and the trailing 1 or 2 chars are ignored. The bytes then go through
        /// `InvokeStreamTransform1`, which takes no key, and each result byte is mapped back
        /// through `ByteToChar`.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string DecodeChunkedString(object text)
        {
            byte[] buffer = new byte[GetStringLength(text) / 3];
            for (int index = 0; index < GetStringLength(text) / 3; index++)
            {
                // Group `index` starts at char `index * 3`, so the third group (index 2) covers
                // chars 6 to 8.
                buffer[index] = StringToByte(SubstringOf(text, index * 3, 3));
            }
            MemoryStream stream = new MemoryStream();
            WriteStream(stream, buffer, 0, buffer.Length);
            SetStreamPosition(stream, 0L);
            LicenseLoader loader = new LicenseLoader();
            buffer = (byte[])InvokeStreamTransform1(loader, stream, true);
            string result = "";
            for (int index = 0; index < buffer.Length; index++)
            {
                result = (string)ConcatPair(result, ByteToChar(buffer[index]));
            }
            return result;
        }
        /// <summary>
        /// Runs once, before the first use of the type. It starts the bootstrap, then sets every
        /// listed string field to "" and every listed flag to false.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static LicenseLoader()
        {
            // Comes before any field assignment, so `Bootstrapper.Initialize` runs before the
            // cached fields get their starting values.
            ResetHelperState();
            cachedDeviceId = "";
            cachedKeyPrimaryReady = false;
            v5n5lbZAXT = "";
            altDeviceIdResolved = false;
            cachedKeySecondary = "";
            cachedKeySecondaryReady = false;
            rsP5LcepYl = "";
            cachedIvSecondaryReady = false;
            cachedDriveLabel = "";
            cachedSaltPrimaryReady = false;
            cachedFirstValue = "";
            cachedSaltSecondaryReady = false;
            cachedBufferPrimary = "";
            cachedBufferPrimaryReady = false;
            cachedBufferSecondary = "";
            cachedBufferSecondaryReady = false;
            cachedHostIdentifier = "";
            cachedStreamPrimaryReady = false;
            cachedStreamSecondary = "";
            cachedStreamSecondaryReady = false;
            cachedDeferredValue = "";
            cachedTransformPrimaryReady = false;
            cachedResolvedValue = "";
            cachedTransformSecondaryReady = false;
            cachedCipherPrimary = "";
            cachedCipherPrimaryReady = false;
        }
        /// <summary>
        /// Like the helpers below, this casts its `object` argument to the concrete type; an
        /// argument of the wrong type throws `InvalidCastException` at the cast.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object text)
        {
            return ((string)text).Length;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return String.Concat((string)first, (string)second);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool ReturnTrue()
        {
            return true;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool ReturnFalse()
        {
            return false;
        }
        /// <summary>
        /// Despite its use as a reset step, this touches no field itself and only calls
        /// `Bootstrapper.Initialize`.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void ResetHelperState()
        {
            Bootstrap.Bootstrapper.Initialize();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static long GetStreamLength(object stream)
        {
            return ((Stream)stream).Length;
        }
        /// <summary>
        /// `Stream.Read` returns how many bytes it actually read, which can be fewer than `count`,
        /// and returns 0 at the end of the stream.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static int ReadStream(object stream, object buffer, int offset, int count)
        {
            return ((Stream)stream).Read((byte[])buffer, offset, count);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void WriteStream(object stream, object buffer, int offset, int count)
        {
            ((Stream)stream).Write((byte[])buffer, offset, count);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void CloseStream(object stream)
        {
            ((Stream)stream).Close();
        }
        /// <summary>
        /// `Encoding.Unicode` is UTF-16 little-endian with two bytes per char, unlike the
        /// one-byte-per-char mapping the encrypt methods use.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetUnicodeEncoding()
        {
            return Encoding.Unicode;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object EncodingGetBytes(object encoding, object text)
        {
            // With the Unicode encoding, "A" becomes the two bytes 0x41 and 0x00.
            return ((Encoding)encoding).GetBytes((string)text);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetDirectoryName(object path)
        {
            return System.IO.Path.GetDirectoryName((string)path);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object path)
        {
            // `Directory.CreateDirectory` also creates missing parent folders, and when the folder
            // already exists it returns its `DirectoryInfo` without error.
            return System.IO.Directory.CreateDirectory((string)path);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object EncodingGetString(object encoding, object bytes, int index, int count)
        {
            return ((Encoding)encoding).GetString((byte[])bytes, index, count);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static char GetCharAt(object text, int index)
        {
            return ((string)text)[index];
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static byte ToByteFromChar(char value)
        {
            // `Convert.ToByte(char)` throws `OverflowException` for any char code above 255, so
            // text passed to the encrypt helpers must hold only chars in that range.
            return Convert.ToByte(value);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void SetCipherMode(object algorithm, CipherMode mode)
        {
            ((SymmetricAlgorithm)algorithm).Mode = mode;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object CreateEncryptorFor(object algorithm, object key, object iv)
        {
            // The key and IV lengths must be sizes the algorithm accepts, or `CreateEncryptor`
            // throws `CryptographicException`.
            return ((SymmetricAlgorithm)algorithm).CreateEncryptor((byte[])key, (byte[])iv);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetStreamBytes(object stream)
        {
            // `ToArray` copies the whole stream content whatever the current `Position` is.
            return ((MemoryStream)stream).ToArray();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void FlushCryptoStream(object stream)
        {
            ((CryptoStream)stream).FlushFinalBlock();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object ConcatFourStrings(object first, object second, object third, object fourth)
        {
            return String.Concat((string)first, (string)second, (string)third, (string)fourth);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.DialogResult ShowMessage(object text)
        {
            // `MessageBox.Show` blocks until the user closes the box; with its default OK button
            // it returns `DialogResult.OK`.
            return System.Windows.Forms.MessageBox.Show((string)text);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object CreateDecryptorFor(object algorithm, object key, object iv)
        {
            return ((SymmetricAlgorithm)algorithm).CreateDecryptor((byte[])key, (byte[])iv);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetManagementInstances(object managementClass)
        {
            // `GetInstances` returns every instance of the WMI class the `ManagementClass` is
            // bound to.
            return ((ManagementClass)managementClass).GetInstances();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetCollectionEnumerator(object collection)
        {
            return ((ManagementObjectCollection)collection).GetEnumerator();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetCurrentObject(object enumerator)
        {
            // `Current` is only valid after a `MoveNext` call (see `MoveNextObject`) has returned
            // true.
            return ((ManagementObjectCollection.ManagementObjectEnumerator)enumerator).Current;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetObjectProperties(object managementObject)
        {
            return ((ManagementBaseObject)managementObject).Properties;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetPropertyByName(object properties, object name)
        {
            // The name indexer throws `ManagementException` when the object has no property with
            // that name.
            return ((PropertyDataCollection)properties)[(string)name];
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetPropertyValue(object property)
        {
            // A WMI property value can be null, so callers that cast it must allow for that.
            return ((PropertyData)property).Value;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void AddRecordEntry(object record, object first, object second, object third)
        {
            ((LicenseRecord)record).Add2((string)first, (string)second, (string)third);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetSerializedObject(object report)
        {
            return ((HardwareReport)report).ecR7pjf6N();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void VisitKeyValue(object visitor, object record)
        {
            ((speMapOUH1UnwmTGdx5)visitor).Vykw21BeZl((LicenseRecord)record);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool MoveNextObject(object enumerator)
        {
            return ((ManagementObjectCollection.ManagementObjectEnumerator)enumerator).MoveNext();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object disposable)
        {
            ((System.IDisposable)disposable).Dispose();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void WriteSerialized(object report, object writer)
        {
            ((HardwareReport)report).aBjmjyJmHj((TextWriter)writer);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object CreateSha256()
        {
            // Each call returns a new SHA-256 instance that the caller owns and must dispose.
            return System.Security.Cryptography.SHA256.Create();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object ComputeHashBytes(object algorithm, object data)
        {
            // SHA-256 always produces 32 bytes, whatever the input length, including empty input.
            return ((System.Security.Cryptography.HashAlgorithm)algorithm).ComputeHash((byte[])data);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object ConvertToString(object bytes)
        {
            return ToCompressedString(bytes);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void ReverseArray(object array)
        {
            // `Array.Reverse` changes the array in place, so the caller's array itself ends up
            // reversed.
            Array.Reverse(((Array)array));
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object ToBase64(object bytes)
        {
            // Every 3 input bytes become 4 Base64 chars, with '=' padding at the end; for example,
            // bytes 65 and 66 give "QUI=".
            return System.Convert.ToBase64String((byte[])bytes);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetStoredValue()
        {
            // Like the other parameterless getters below, this only forwards to one resolver.
            return CollectHardwareReport();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object ResolveProvider(object value)
        {
            return LicenseState.SerializeObject(value);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetSessionValue()
        {
            return ResolveDriveLabel();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetLocalValue()
        {
            return QueryWmiPropertyValue();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetRemoteValue()
        {
            return ReadHostIdentifier();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetCachedValue()
        {
            return QueryFirstPropertyValue();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetSystemValue()
        {
            return ResolveComputerName();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetUserValue()
        {
            return QueryWmiPropertyFallback();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetMachineValue()
        {
            return BuildSystemSummary();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetNetworkValue()
        {
            return ResolveDeviceName();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void SetMachineKeyStore(bool useMachineKeyStore)
        {
            // `UseMachineKeyStore` is a static, process-wide setting that applies to
            // `RSACryptoServiceProvider` instances created after it is set.
            System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = useMachineKeyStore;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object ConcatThreeStrings(object first, object second, object third)
        {
            return String.Concat((string)first, (string)second, (string)third);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetEncodedValue()
        {
            return ResolveAlternateDeviceName();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetFormattedValue()
        {
            return Lx35prJPAK();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object first, object second)
        {
            // String `==` compares values ordinally and is case-sensitive; two nulls compare
            // equal.
            return (string)first == (string)second;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static int IndexOfSubstring(object text, object value)
        {
            // `IndexOf(string)` compares using the current culture, returns -1 when the value is
            // not found, and returns 0 for an empty value.
            return ((string)text).IndexOf((string)value);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object ToUpperCase(object text)
        {
            // `ToUpper()` follows the current culture, so the result for some letters differs
            // between locales.
            return ((string)text).ToUpper();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object SplitByChars(object text, object separators)
        {
            // `Split` keeps empty entries, so "a,,b" split on ',' gives three parts, the middle
            // one empty.
            return ((string)text).Split((char[])separators);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetSearchResults(object searcher)
        {
            // `Get` runs the searcher's WMI query and returns the matching objects as a
            // collection.
            return ((ManagementObjectSearcher)searcher).Get();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetObjectProperty(object managementObject, object name)
        {
            // The name indexer reads one property value; an unknown name throws
            // `ManagementException`.
            return ((ManagementBaseObject)managementObject)[(string)name];
        }
    }
}
