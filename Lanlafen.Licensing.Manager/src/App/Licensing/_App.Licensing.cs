/*
 * Wraps .NET calls used while loading and checking licenses behind static helpers that take and
 * return object, and provides a 32-bit table-driven CRC. DynamicInvoker keeps one HashProcessor in
 * a shared field, which GetProcessor creates on first use. It signs or verifies byte data with a
 * hash algorithm whose name comes from ResourceStrings.StringTable, and turns any failure into an
 * empty array or false. Its other helpers each cast their arguments and forward to a single
 * framework call on streams, readers, strings, Base64 or XML keys. Crc32 holds a static 256-entry
 * lookup table that BuildTable, directly or through an Update method, must fill before ComputeCrc
 * or its text variants are called; otherwise they throw.
 */
using System;
namespace App.Licensing
{
    internal sealed partial class LicenseLoader
    {
        internal sealed partial class DynamicInvoker
        {
            /// <summary>
            /// Returns the shared HashProcessor, creating it when the field is still null; later
            /// calls return that same instance until SetProcessor replaces it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.Runtime.CompilerServices.SpecialName]
            public LicenseLoader.HashProcessor GetProcessor()
            {
                // Any exception from constructing the processor is swallowed, so a failed
                // construction leaves the field unchanged and the caller gets null back instead of
                // an exception.
                try
                {
                    if (NogmaL4w4y == null)
                    {
                        NogmaL4w4y = 
                            new LicenseLoader.HashProcessor();
                    }
                }
                catch
                {
                }
                // Casting null to a class type succeeds, so callers must check the result for null
                // before using it.
                return (LicenseLoader.HashProcessor)NogmaL4w4y;
            }
            /// <summary>
            /// Replaces the shared processor; passing null makes the next GetProcessor call create
            /// a fresh one.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.Runtime.CompilerServices.SpecialName]
            public void SetProcessor(LicenseLoader.HashProcessor processor)
            {
                NogmaL4w4y = processor;
            }
            /// <summary>
            /// Signs data with the given HashProcessor, using a hash algorithm whose name is read
            /// from the string table, and returns the bytes the processor produces.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static byte[] ComputeHashBytes(object processor, object data)
            {
                // Any exception from the casts, the algorithm lookup or the processor itself ends
                // in the catch below.
                try
                {
                    return (byte[])

                        ApplyHashProcessor(
                            processor,
                            data,
                            CreateHashAlgorithm(
                                ResourceStrings.StringTable.GetString(12150)
                                )
                            );
                }
                catch
                {
                    // A zero-length array is the failure signal, so callers should test Length
                    // rather than null.
                    return new byte[0];
                }
            }
            /// <summary>
            /// Checks a signature over data with the given processor and a hash algorithm named by
            /// its own string-table entry, which need not match the one ComputeHashBytes reads.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool VerifyHash(object processor, object data, object signature)
            {
                try
                {
                    return 
                        VerifyWithProcessor(
                            processor,
                            data,
                            CreateHashAlgorithm(
                                ResourceStrings.StringTable.GetString(12160)
                                ),
                            signature
                            );
                }
                catch
                {
                    // Exceptions count as a failed check, so a malformed signature or a wrongly
                    // typed argument yields false instead of propagating.
                    return false;
                }
            }
            /// <summary>
            /// Forwards to Bootstrap.Bootstrapper.Initialize with no arguments.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeRuntime()
            {
                Bootstrap.Bootstrapper.Initialize(
                    );
            }
            /// <summary>
            /// Overwrites every byte of buffer with random data; the buffer's length decides how
            /// many bytes are produced, and a zero-length buffer is left as is.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void FillRandomBytes(object generator, object buffer)
            {
                ((System.Security.Cryptography.RandomNumberGenerator)generator).GetBytes((byte[])buffer);
            }
            /// <summary>
            /// Returns the stream under the reader; closing the reader through CloseReader also
            /// closes this stream unless the reader was built to leave it open.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetBaseStream(object reader)
            {
                return ((System.IO.BinaryReader)reader).BaseStream;
            }
            /// <summary>
            /// Stream.Length throws NotSupportedException on streams that cannot seek, so this only
            /// works on seekable streams such as file streams.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object stream)
            {
                return ((System.IO.Stream)stream).Length;
            }
            /// <summary>
            /// Returns up to count bytes; near the end of the stream the array is shorter and at
            /// the end it is empty, so callers compare its Length with count.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadBytes2(object reader, int count)
            {
                return ((System.IO.BinaryReader)reader).ReadBytes(count);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseReader(object reader)
            {
                ((System.IO.BinaryReader)reader).Close();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseStream(object stream)
            {
                ((System.IO.Stream)stream).Close();
            }
            /// <summary>
            /// Returns null once the reader is at the end of input, which is how a line loop knows
            /// to stop; the returned line excludes the newline characters.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadLine2(object reader)
            {
                return ((System.IO.TextReader)reader).ReadLine();
            }
            /// <summary>
            /// Splits on any of the given characters and keeps empty entries, so "a,,b" split on
            /// ',' gives "a", "" and "b"; a null or empty separator array splits on whitespace.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object SplitString(object text, object separators)
            {
                return ((string)text).Split(
                    (char[])separators
                    );
            }
            /// <summary>
            /// Throws FormatException when the text is not valid Base64, for example because its
            /// length is not a multiple of 4.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object DecodeBase64(object text)
            {
                return System.Convert.FromBase64String((string)text);
            }
            /// <summary>
            /// Loads key parameters from their XML form into the algorithm, replacing its current
            /// key; malformed XML makes it throw.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ImportXmlKey(object algorithm, object xml)
            {
                ((System.Security.Cryptography.AsymmetricAlgorithm)algorithm).FromXmlString((string)xml);
            }
            /// <summary>
            /// Null text throws NullReferenceException, because the cast passes null through and
            /// Length is then read on it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetStringLength(object text)
            {
                return ((string)text).Length;
            }
            /// <summary>
            /// With includePrivateParameters false only the public parameters are written; true
            /// also exports the private ones and throws if the algorithm holds only a public key.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ExportXmlKey(object algorithm, bool includePrivateParameters)
            {
                return ((System.Security.Cryptography.AsymmetricAlgorithm)algorithm).ToXmlString(
                    includePrivateParameters
                    );
            }
            /// <summary>
            /// Disposes any IDisposable passed as object; an object that does not implement it
            /// makes the cast throw InvalidCastException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeObject(object disposable)
            {
                ((System.IDisposable)disposable).Dispose();
            }
            /// <summary>
            /// Removes leading and trailing whitespace only; spaces inside the text stay.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object TrimString(object text)
            {
                return ((string)text).Trim();
            }
            /// <summary>
            /// Compares by value and case, not by reference; two nulls are equal, while null never
            /// equals an empty string.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool StringEquals(object left, object right)
            {
                return (string)left == (string)right;
            }
            /// <summary>
            /// Returns a new array on each call, so changing it does not affect the string.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ToCharArray2(object text)
            {
                return ((string)text).ToCharArray();
            }
            /// <summary>
            /// Throws ArgumentOutOfRangeException when startIndex plus length passes the end, e.g.
            /// "abcd" with start 2 and length 3.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object Substring2(
                object text,
                int startIndex,
                int length
                )
            {
                return ((string)text).Substring(
                    startIndex,
                    length
                    );
            }
            /// <summary>
            /// Parses decimal text into the range 0 to 255; "256" throws OverflowException and
            /// non-numeric text throws FormatException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static byte ParseByte(object text)
            {
                return System.Convert.ToByte((string)text);
            }
            /// <summary>
            /// Each group of 3 input bytes becomes 4 characters, padded with '=', so 4 bytes encode
            /// to 8 characters.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object EncodeBase64(object data)
            {
                return System.Convert.ToBase64String((byte[])data);
            }
            /// <summary>
            /// A null argument is treated as empty, so the result is never null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatThreeStrings(
                object first,
                object second,
                object third
                )
            {
                return string.Concat(
                    (string)first,
                    (string)second,
                    (string)third
                    );
            }
            /// <summary>
            /// Writes the text without a trailing newline; null writes nothing.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteText(object writer, object text)
            {
                ((System.IO.TextWriter)writer).Write(
                    (string)text
                    );
            }
            /// <summary>
            /// Opens the file with the caller's mode, access and share flags and hands back the
            /// stream, which the caller owns and must close, for example through CloseStream.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object OpenFile(
                object path,
                System.IO.FileMode mode,
                System.IO.FileAccess access,
                System.IO.FileShare share
                )
            {
                return System.IO.File.Open(
                    (string)path,
                    mode,
                    access,
                    share
                    );
            }
            /// <summary>
            /// Returns how many bytes were actually stored in buffer at offset, which may be fewer
            /// than count; zero means the end of the stream.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadStream(
                object stream,
                object buffer,
                int offset,
                int count
                )
            {
                return ((System.IO.Stream)stream).Read(
                    (byte[])buffer,
                    offset,
                    count
                    );
            }
            /// <summary>
            /// Looks up an algorithm by its registered name; an unknown name gives null rather than
            /// an exception.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CreateHashAlgorithm(object name)
            {
                return System.Security.Cryptography.HashAlgorithm.Create((string)name);
            }
            /// <summary>
            /// Casts the arguments and asks the processor to sign data with the given hash
            /// algorithm, returning its output as object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ApplyHashProcessor(
                object processor,
                object data,
                object algorithm
                )
            {
                return ((LicenseLoader.HashProcessor)processor).SignDataWithHash(
                    (byte[])data,
                    (System.Security.Cryptography.HashAlgorithm)algorithm
                    );
            }
            /// <summary>
            /// Casts the arguments and asks the processor whether signature matches data under the
            /// given hash algorithm.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool VerifyWithProcessor(
                object processor,
                object data,
                object algorithm,
                object signature
                )
            {
                return ((LicenseLoader.HashProcessor)processor).VerifyDataWithHash(
                    (byte[])data,
                    (System.Security.Cryptography.HashAlgorithm)algorithm,
                    (byte[])signature
                    );
            }
        }
        internal sealed partial class Crc32
        {
            /// <summary>
            /// Number of table entries, one for each possible byte value.
            /// </summary>
            public const int TableSize = 256;
            /// <summary>
            /// Default polynomial, used by the static constructor and by UpdateWithPolynomial.
            /// </summary>
            [System.CLSCompliant(false)]
            public const uint Polynomial = 3988292384u;
            /// <summary>
            /// Lookup table shared by all callers; the static constructor allocates it, but only
            /// BuildTable fills it.
            /// </summary>
            private static uint[] table;
            /// <summary>
            /// Polynomial the table was or will be built from, exposed through PolynomialValue.
            /// </summary>
            private static uint crcPolynomial;
            /// <summary>
            /// Set once BuildTable has filled the table; ComputeCrc refuses to run before then, and
            /// BuildTable never rebuilds after it.
            /// </summary>
            private static bool tableInitialized;
            /// <summary>
            /// Private, so instances are created only inside the class; it runs the bootstrapper
            /// before passing the new object to InitializeInstance.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private Crc32()
            {
                InitializeRuntime(
                    );
                InitializeInstance(this);
            }
            /// <summary>
            /// Runs before any static member is used: it bootstraps, allocates an empty table and
            /// records the default polynomial without building, so tableInitialized stays false.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static Crc32()
            {
                InitializeRuntime(
                    );
                table = new uint[TableSize];
                crcPolynomial = Polynomial;
            }
            /// <summary>
            /// Lets callers see whether a CRC can be computed yet, without catching the exception
            /// ComputeCrc throws.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.Runtime.CompilerServices.SpecialName]
            public static bool IsTableInitialized()
            {
                return tableInitialized;
            }
            /// <summary>
            /// Before any build this returns the default Polynomial; after the first build it
            /// returns the polynomial that build used.
            /// </summary>
            [System.CLSCompliant(false)]
            public static uint PolynomialValue
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return crcPolynomial;
                }
            }
            /// <summary>
            /// Fills the table for one polynomial; only the first call has effect, so a later call
            /// with another polynomial is ignored and the table keeps its first contents.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.CLSCompliant(false)]
            public static void BuildTable(uint polynomial)
            {
                if (tableInitialized)
                {
                    return;
                }
                crcPolynomial = polynomial;
                // For each byte value it runs 8 shift steps, XORing in the polynomial whenever the
                // bit shifted out is 1; entry 0 therefore stays 0, since it has no 1 bit.
                for (uint index = 0u; index < TableSize; index++)
                {
                    uint value = index;
                    for (uint bit = 8u; bit > 0u; bit--)
                    {
                        if ((value & 1u) == 0u)
                        {
                            value >>= 1;
                        }
                        else
                        {
                            // Shifting right processes the lowest bit first, which matches
                            // ComputeCrc indexing the table with the register's low byte.
                            value = value >> 1 ^ crcPolynomial;
                        }
                    }
                    table[index] = value;
                }
                // Marked only after every entry has been written.
                tableInitialized = true;
            }
            /// <summary>
            /// Uses the int's bit pattern as the polynomial: GetBytes followed by ToUInt32 at
            /// offset 0 gives back the same 32 bits on either byte order, so -1 becomes 4294967295.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void UpdateWithInt(int value)
            {
                byte[] data = (byte[])
                    GetIntBytes(
                        value
                        );
                uint polynomial = ReadUInt32(
                    data,
                    0
                    );
                BuildTableFrom(
                    polynomial
                    );
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void UpdateWithLong(long value)
            {
                // Keeps only the low 32 bits, so 4294967301 (2^32 + 5) builds from 5.
                uint num = (uint)
                    (value & (long)((ulong)uint.MaxValue));
                BuildTableFrom(
                    num
                    );
            }
            /// <summary>
            /// Builds from the default Polynomial, unless a table has already been built.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void UpdateWithPolynomial()
            {
                BuildTableFrom(
                    Polynomial
                    );
            }
            /// <summary>
            /// Computes the CRC of a byte array from the table and throws
            /// InvalidOperationException, with a string-table message, until BuildTable has run.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static byte[] ComputeCrc(object data)
            {
                if (!tableInitialized)
                {
                    throw new InvalidOperationException(
                        ResourceStrings.StringTable.GetString(
                            12170
                        )
                        );
                }
                byte[] bytes = (byte[])data;
                uint length = (uint)
                    ((Array)data).Length;
                // The register starts with every bit set and is XORed with all ones at the end, so
                // an empty array gives 0, returned as four zero bytes.
                uint crc = uint.MaxValue;
                for (uint index = 0u; index < length; index++)
                {
                    // XORs the register's low byte with the next input byte to pick a table entry,
                    // then XORs that entry into the register shifted right by 8.
                    crc = crc >> 8 ^ table[bytes[index] ^ crc & 255u];
                }
                // BitConverter writes the 4 result bytes in the machine's byte order, lowest byte
                // first on little-endian hardware.
                return (byte[])
                    GetUInt32Bytes(
                        crc ^ uint.MaxValue
                        );
            }
            /// <summary>
            /// Encodes the text as ASCII, where characters above 127 become '?', then returns the 4
            /// CRC bytes of the result.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static byte[] ComputeAsciiCrc(object text)
            {
                return (byte[])
                    ComputeCrcWithEncoding(
                        text,
                        GetAsciiEncoding()
                        );
            }
            /// <summary>
            /// Computes the ASCII CRC of the text and appends each of its bytes formatted with a
            /// format string from the string table.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static string ToHexString(object text)
            {
                string result = "";
                byte[] array = (byte[])
                    ComputeCrcWithEncoding(
                        text,
                        GetAsciiEncoding()
                        );
                for (int index = 0; index < array.Length; index++)
                {
                    // Bytes are appended in the order BitConverter produced them, so the text
                    // follows the machine's byte order.
                    result = (string)
                        ConcatStrings(
                            result,
                            array[index].ToString(
                                ResourceStrings.StringTable.GetString(
                                    12340
                                )
                                )
                            );
                }
                return result;
            }
            /// <summary>
            /// Turns text into bytes with the given encoding and passes them to ComputeCrc, so the
            /// built-table precondition applies here as well.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static byte[] ComputeCrcOfText(object text, object encoding)
            {
                byte[] data = (byte[])
                    GetEncodedBytes(
                        encoding,
                        text
                        );
                return (byte[])
                    ComputeCrcBytes(
                        data
                        );
            }
            /// <summary>
            /// Forwards to the shared bootstrapper; both constructors call it before doing anything
            /// else.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeRuntime()
            {
                Bootstrap.Bootstrapper.Initialize(
                    );
            }
            /// <summary>
            /// Returns the 4 bytes of the int in the machine's byte order.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetIntBytes(int value)
            {
                return System.BitConverter.GetBytes(value);
            }
            /// <summary>
            /// Reads 4 bytes starting at startIndex, so the array needs at least startIndex plus 4
            /// elements.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static uint ReadUInt32(object data, int startIndex)
            {
                return System.BitConverter.ToUInt32(
                    (byte[])data,
                    startIndex
                    );
            }
            /// <summary>
            /// Forwards to BuildTable, so only the first build takes effect.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void BuildTableFrom(uint polynomial)
            {
                BuildTable(
                    polynomial
                    );
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetUInt32Bytes(uint value)
            {
                return System.BitConverter.GetBytes(
                    value
                    );
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetAsciiEncoding()
            {
                return System.Text.Encoding.ASCII;
            }
            /// <summary>
            /// Routes through ComputeCrcOfText, which encodes the text and computes its CRC.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ComputeCrcWithEncoding(object text, object encoding)
            {
                return ComputeCrcOfText(
                    text,
                    encoding
                    );
            }
            /// <summary>
            /// A null argument is treated as empty.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object first, object second)
            {
                return string.Concat(
                    (string)first,
                    (string)second
                    );
            }
            /// <summary>
            /// Null text makes GetBytes throw ArgumentNullException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEncodedBytes(object encoding, object text)
            {
                return ((System.Text.Encoding)encoding).GetBytes(
                    (string)text
                    );
            }
            /// <summary>
            /// Forwards to ComputeCrc, which throws until the table has been built.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ComputeCrcBytes(object data)
            {
                return ComputeCrc(
                    data
                    );
            }
        }
        internal sealed partial class ItemContainer
        {
            /// <summary>
            /// Held as object, so any reader must cast it back to the type that was stored.
            /// </summary>
            private object itemValue;
        }
    }
}
