/*
 * Holds nested helpers of AesFileCipher: KeyStore, which lazily keeps one KeyHolder and signs or
 * verifies byte arrays through it, beside many thin wrappers that cast object arguments and
 * forward to a single framework call; Crc32, a table-driven CRC-32 over byte arrays; and
 * IndexedContainer with a single field. Crc32 keeps all of its state in static fields. Its static
 * constructor allocates the table and sets the default polynomial, one of the Initialize methods
 * must run before Compute, and the first initialization fixes the polynomial for the life of the
 * type. Every text entry point encodes the string and funnels into Compute. Signing and
 * verification pick a hash algorithm by a name read from the string table and turn any exception
 * into an empty signature or false.
 */
namespace App.Security
{
    using System;
    using System.CodeDom;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    internal sealed partial class AesFileCipher
    {

        internal sealed partial class KeyStore
        {
            #pragma warning disable 0169, 0414, 0169
            #region Properties
            /// <summary>
            /// Creates the KeyHolder on first call and returns the same one afterwards. If
            /// construction throws, the catch swallows it and credentials is returned as it stands,
            /// which is still null in that case.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)][System.Runtime.CompilerServices.SpecialName]
            public KeyHolder GetInstance() { try { if (credentials == null) { credentials = new KeyHolder(); } } catch { } return (AesFileCipher.KeyHolder)credentials; }
            #endregion

            #region Methods
            /// <summary>
            /// Replaces the stored holder outright; a later GetInstance returns this value and
            /// creates a new one only if null was passed here.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)][System.Runtime.CompilerServices.SpecialName]
            public void SetInstance(AesFileCipher.KeyHolder holder) { credentials = holder; }

            /// <summary>
            /// Builds a hash algorithm from a string-table name and has the holder sign data with
            /// it via ComputeSignature. Any exception, including a bad cast of holder or data,
            /// yields a zero-length array rather than propagating, so callers should treat an empty
            /// result as failure.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static byte[] SignData(object holder,object data) { try { return (byte[])ComputeSignature(holder,data,CreateHashAlgorithm(StringTable.ResourceStrings.f2ZLu9HUqh((short)0x246C))); } catch { return new byte[]{}; } }

            /// <summary>
            /// Mirrors SignData with its own string-table name; every exception along the path,
            /// including a bad cast of signature, collapses to false, so a failure and a
            /// non-matching signature look the same.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool VerifyData(object holder,object data,object signature) { try { return (bool)VerifySignature(holder,data,CreateHashAlgorithm(StringTable.ResourceStrings.f2ZLu9HUqh((short)0x2476)),signature); } catch { return false; } }

            /// <summary>
            /// Runs the same WarmUp call that Crc32.EnsureBootstrap makes.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void InitializeCrc() { Bootstrap.Initializer.WarmUp(); }
            /// <summary>
            /// Overwrites every element of the buffer in place; the buffer's length decides how
            /// many random bytes are produced.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void FillRandomBytes(object generator, object buffer) { ((System.Security.Cryptography.RandomNumberGenerator)generator).GetBytes((byte[])buffer); }
            /// <summary>
            /// Evaluates to true on every call; ReturnFalseHelper below is its constant-false
            /// counterpart.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool ReturnTrueHelper() { return false == false; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool ReturnFalseHelper() { return false; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetBaseStream(object reader) { return ((System.IO.BinaryReader)reader).BaseStream; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static long GetStreamLength(object stream) { return ((System.IO.Stream)stream).Length; }
            /// <summary>
            /// BinaryReader.ReadBytes returns fewer than count bytes when the stream ends first, so
            /// callers must check the returned array's length.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ReadBytes2(object reader,int count) { return ((System.IO.BinaryReader)reader).ReadBytes(count); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void CloseReader(object reader) { ((System.IO.BinaryReader)reader).Close(); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void CloseStream(object stream) { ((System.IO.Stream)stream).Close(); }
            /// <summary>
            /// Returns null once the reader is at the end of its input.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ReadTextLine(object reader) { return ((System.IO.TextReader)reader).ReadLine(); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object SplitText(object text,object separators) { return ((string)text).Split((char[])separators); }
            /// <summary>
            /// Throws FormatException when the text is not valid Base64.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object DecodeBase64(object text) { return System.Convert.FromBase64String((string)text); }
            /// <summary>
            /// Replaces the algorithm's current key with the one described by the XML string.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void LoadXmlKey(object algorithm,object xml) { ((System.Security.Cryptography.AsymmetricAlgorithm)algorithm).FromXmlString((string)xml); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static int GetStringLength(object text) { return ((string)text).Length; }
            /// <summary>
            /// Passing true includes the private key parameters in the exported XML; false exports
            /// only the public part.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ExportXmlKey(object algorithm,bool includePrivateParameters) { return ((System.Security.Cryptography.AsymmetricAlgorithm)algorithm).ToXmlString(includePrivateParameters); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void DisposeObject(object disposable) { ((System.IDisposable)disposable).Dispose(); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object TrimText(object text) { return ((string)text).Trim(); }
            /// <summary>
            /// Uses string equality, which compares characters ordinally and treats two nulls as
            /// equal.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool TextEquals(object left,object right) { return (string)left == (string)right; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ToCharArray2(object text) { return ((string)text).ToCharArray(); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object Substring2(object text,int startIndex,int length) { return ((string)text).Substring(startIndex,length); }
            /// <summary>
            /// Parses decimal text; values above 255 throw OverflowException, and a null string
            /// gives 0.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static byte ParseByte(object text) { return System.Convert.ToByte((string)text); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object EncodeBase64(object data) { return System.Convert.ToBase64String((byte[])data); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ConcatThree(object first,object second,object third) { return (string)first + (string)second + (string)third; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void WriteText(object writer,object text) { ((System.IO.TextWriter)writer).Write((string)text); }
            /// <summary>
            /// The caller owns the returned stream and must close it, for example through
            /// CloseStream or DisposeObject.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object OpenFile(object path,System.IO.FileMode mode,System.IO.FileAccess access,System.IO.FileShare share) { return System.IO.File.Open((string)path,mode,access,share); }
            /// <summary>
            /// Returns how many bytes were actually read, which can be less than count; 0 means the
            /// end of the stream.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static int ReadStream(object stream,object buffer,int offset,int count) { return ((System.IO.Stream)stream).Read((byte[])buffer,offset,count); }
            /// <summary>
            /// HashAlgorithm.Create returns null for a name it does not recognise, and that null is
            /// passed on to the holder unchanged.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object CreateHashAlgorithm(object name) { return System.Security.Cryptography.HashAlgorithm.Create((string)name); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ComputeSignature(object holder,object data,object hash) { return ((AesFileCipher.KeyHolder)holder).SignDataWithHash((byte[])data,(System.Security.Cryptography.HashAlgorithm)hash); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static bool VerifySignature(object holder,object data,object hash,object signature) { return ((AesFileCipher.KeyHolder)holder).VerifyDataWithHash((byte[])data,(System.Security.Cryptography.HashAlgorithm)hash,(byte[])signature); }
            #endregion

            #pragma warning restore 0169, 0414, 0169
        }

        internal sealed partial class Crc32
        {
            #pragma warning disable 0169, 0414, 0169
            #region Fields
            /// <summary>
            /// One table entry per possible byte value, since Compute indexes the table with a byte
            /// XORed with the low 8 bits of the running value.
            /// </summary>
            public const int TableSize = 256;
            /// <summary>
            /// Reflected (bit-reversed) form of the standard CRC-32 polynomial 0x04C11DB7, matching
            /// the right-shifting loops in Initialize and Compute.
            /// </summary>
            [System.CLSCompliant(false)]
            public const uint DefaultPolynomial = 0xedb88320;
            /// <summary>
            /// Holds a uint[] of TableSize entries, stored as object and cast back at each use.
            /// </summary>
            private static object table;
            /// <summary>
            /// Stays DefaultPolynomial until the first Initialize call sets it.
            /// </summary>
            private static uint polynomial;
            /// <summary>
            /// Set only after the whole table is filled; Compute refuses to run while it is false.
            /// </summary>
            private static bool initialized;
            #endregion

            #region Methods
            /// <summary>
            /// Private, so only code inside Crc32 can create an instance; every CRC member is
            /// static and needs no instance.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private Crc32() {
                EnsureBootstrap();
                ziHD3mdYFxTrTDDTYlY(this);
            }

            /// <summary>
            /// Leaves initialized false, so Compute throws until one of the Initialize methods has
            /// been called.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]static Crc32() {
                EnsureBootstrap();
                table = new uint[TableSize];
                polynomial = DefaultPolynomial;
            }
            #endregion

            #region Properties
            /// <summary>
            /// Reports whether the table has been built; there is no way to reset it to false.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)][System.Runtime.CompilerServices.SpecialName]
            public static bool IsInitialized() { return initialized; }
            /// <summary>
            /// Reports the polynomial in effect; a different value passed to Initialize after the
            /// first call never reaches it.
            /// </summary>
            [System.CLSCompliant(false)]
            public static uint Polynomial { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return polynomial; } }
            #endregion

            #region Methods
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)][CLSCompliant(false)]
            public static void Initialize(uint value) {
                uint index; uint bit; uint entry;
                // The first call wins: later calls return at once, keeping the existing table even
                // when value differs.
                if (initialized) return;
                polynomial = value;
                // For each byte value, eight shift steps divide by the polynomial. For index 1
                // with the default polynomial the first step gives 0xEDB88320, six shifts and one
                // further XOR follow, and the entry ends as 0x77073096.
                for (index = 0; index < TableSize; ++index) {
                    for (bit = 8, entry = index; bit > 0; --bit)
                        if ((entry & 1) == 0) entry >>= 1; else entry = (entry >> 1) ^ polynomial;
                    ((uint[])table)[index] = entry;
                }
                // Set last so that Compute never reads a table that is only partly built.
                initialized = true;
            }
            /// <summary>
            /// Reinterprets the int's bits as a uint through BitConverter, with the same byte order
            /// both ways, so -306674912 becomes 0xEDB88320, the default polynomial.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static void InitializeSigned(int value) { byte[] bytes = (byte[])Int32ToBytes(value); uint converted = BytesToUInt32((object)bytes, 0); ApplyPolynomial(converted); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void InitializeFromLong(long value) { uint low=(uint)((uint)value & 0xffffffff); ApplyPolynomial((uint)low); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void InitializeDefault() { ApplyPolynomial((uint)DefaultPolynomial); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static byte[] Compute(object data) {
                byte[] result; uint crc; uint length; uint index; uint value;
                // The message comes from the string table; this fires whenever no Initialize
                // method has run yet.
                if (!initialized) throw new InvalidOperationException(StringTable.ResourceStrings.f2ZLu9HUqh((short)0x2480));
                // A null data throws NullReferenceException here; an empty array skips the loop,
                // so the all-ones preset XORs to 0 and four zero bytes are returned.
                length = (uint)((System.Array)data).Length;
                // Preset to all ones, as the standard CRC-32 requires.
                value = uint.MaxValue;
                for (index = 0; index < length; ++index)
                    value = (value >> 8) ^ ((uint[])table)[((byte[])data)[index] ^ (value & 0xff)];
                // The final XOR with all ones, together with the preset, gives the standard check
                // value 0xCBF43926 for the ASCII text 123456789.
                crc = value ^ uint.MaxValue;
                // Byte order follows BitConverter.IsLittleEndian; on a little-endian machine
                // 0xCBF43926 comes out as 26 39 F4 CB.
                result = (byte[])UInt32ToBytes(crc);
                return result;
            }
            /// <summary>
            /// ASCII encoding turns every non-ASCII character into a question mark before hashing,
            /// so such strings can collide.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static byte[] ComputeAscii(object text) { return (byte[])ComputeEncoded(text,GetAsciiEncoding()); } 
            /// <summary>
            /// Builds its text from the four CRC bytes in array order, so the byte order of Compute
            /// carries into the string.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static string ComputeString(object text) {
                string result = "";
                byte[] hash = (byte[])ComputeEncoded(text, GetAsciiEncoding());
                for (int index = 0; index < hash.Length; ++index)
                    result = (string)Concat((object)result, hash[index].ToString(StringTable.ResourceStrings.f2ZLu9HUqh((short)0x252A)));
                return result;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static byte[] ComputeWithEncoding(object text,object encoding) { byte[] bytes=(byte[])EncodeText((object)encoding,(object)text); return (byte[])ComputeBytes((object)bytes); }
            #endregion

            #pragma warning restore 0169, 0414, 0169
            #region Other
            /// <summary>
            /// Called first by both constructors of Crc32.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void EnsureBootstrap() { Bootstrap.Initializer.WarmUp(); }
            /// <summary>
            /// Int32ToBytes and BytesToUInt32 use one byte order, so together they only reinterpret
            /// bits; ApplyPolynomial defers to Initialize and so inherits its first-call-wins rule.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object Int32ToBytes(int value) { return System.BitConverter.GetBytes(value); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static uint BytesToUInt32(object bytes, int startIndex) { return System.BitConverter.ToUInt32((byte[])bytes,startIndex); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void ApplyPolynomial(uint value) { Initialize(value); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object UInt32ToBytes(uint value) { return System.BitConverter.GetBytes(value); }
            /// <summary>
            /// ComputeEncoded, EncodeText and ComputeBytes form the chain from text through
            /// ComputeWithEncoding to Compute; Concat joins two strings, treating a null string as
            /// empty.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetAsciiEncoding() { return System.Text.Encoding.ASCII; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ComputeEncoded(object text, object encoding) { return ComputeWithEncoding(text,encoding); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object Concat(object first, object second) { return (string)first + (string)second; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object EncodeText(object encoding, object text) { return ((System.Text.Encoding)encoding).GetBytes((string)text); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object ComputeBytes(object data) { return Compute(data); }
            #endregion
        }

        internal sealed partial class IndexedContainer
        {
            #pragma warning disable 0169, 0414, 0169
            #region Fields
            /// <summary>
            /// Stored as object, so any reader must cast it back to the type it expects.
            /// </summary>
            private object indexedValue;
            #endregion
            #pragma warning restore 0169, 0414, 0169
        }

    }
}
