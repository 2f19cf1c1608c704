/*
 * Holds a 32-byte key alongside an XML key for a DataProtector engine, which the code casts to
 * AsymmetricAlgorithm. AlgorithmHolder loads and parses these, and saves or exports them as text.
 * Its constructors set defaults before anything can fail. LoadFromFile and ParseKeyText then
 * replace the key from a 32-byte binary file, a 32- or 96-character string, or a line holding
 * base64 key bytes, '|' and XML. SaveToFile, ToString and ExportKey join the parts with a
 * separator taken from the string table. Most work goes through small static wrappers that take
 * object arguments and cast them, and DiskSerialReader holds similar wrappers over Marshal calls.
 */
namespace App.Licensing
{
internal sealed partial class Crc32Support
{
    internal partial class DiskSerialReader
    {
        /// <summary>
        /// Copies a managed structure into unmanaged memory at pointer; with deleteOld true,
        /// Marshal first frees any substructures that the memory's previous contents referenced.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StructureToPointer(object structure, global::System.IntPtr pointer, bool deleteOld)
        {
            global::System.Runtime.InteropServices.Marshal.StructureToPtr(structure, pointer, deleteOld);
        }
        /// <summary>
        /// Builds a new boxed instance of structureType from the unmanaged memory at pointer; the
        /// caller must cast the result.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object PointerToStructure(global::System.IntPtr pointer, global::System.Type structureType)
        {
            return global::System.Runtime.InteropServices.Marshal.PtrToStructure(pointer, structureType);
        }
        /// <summary>
        /// Explicit conversion; in a 32-bit process a value outside the Int32 range throws
        /// OverflowException instead of truncating.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.IntPtr LongToIntPtr(long value)
        {
            return (global::System.IntPtr)value;
        }
        /// <summary>
        /// Reads a null-terminated ANSI string from unmanaged memory; a zero pointer yields null
        /// rather than an empty string.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object PointerToAnsiString(global::System.IntPtr pointer)
        {
            return global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pointer);
        }
        /// <summary>
        /// Casts to string before reading Length, so a null argument throws NullReferenceException
        /// and a non-string throws InvalidCastException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object text)
        {
            return ((global::System.String)text).Length;
        }
        /// <summary>
        /// Releases memory obtained from AllocHGlobal; passing a zero pointer does nothing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FreeGlobalMemory(global::System.IntPtr pointer)
        {
            global::System.Runtime.InteropServices.Marshal.FreeHGlobal(pointer);
        }
        /// <summary>
        /// Always returns the constant true.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsTrue()
        {
            return true;
        }
        /// <summary>
        /// Always returns the constant false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsFalse()
        {
            return false;
        }
        /// <summary>
        /// Only forwards to App.Core.Placeholder.DoNothing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunWatchdog()
        {
            App.Core.Placeholder.DoNothing();
        }
    }

    internal sealed partial class AlgorithmHolder
    {
        /// <summary>
        /// Boxed DataProtector, read through the Engine property, which creates one when this is
        /// null.
        /// </summary>
        private object engine;
        /// <summary>
        /// Boxed byte array; every path that assigns it stores a byte[], so the casts to byte[]
        /// elsewhere hold.
        /// </summary>
        private object keyBytes;
        /// <summary>
        /// XML form of the engine's key as last loaded or normalised; SaveToFile and ToString write
        /// this stored text, while ExportKey asks the engine afresh.
        /// </summary>
        private object keyXml;
        /// <summary>
        /// True after loading a raw 32-byte file or a 96-digit key string; the text formats set it
        /// false.
        /// </summary>
        private bool isBinary;

        /// <summary>
        /// Sets keyBytes and keyXml before the try, so if random generation or engine creation
        /// throws, the object still holds an empty key and empty XML. On success the key is 32
        /// random bytes, which encode to 44 base64 characters, and keyXml stays empty.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AlgorithmHolder()
        {
            PulseWatchdog();
            keyBytes = new byte[0];
            keyXml = "";
            i3APyerx8l9Wa2ySJsE(this);

            try
            {
                global::System.Security.Cryptography.RNGCryptoServiceProvider random = new global::System.Security.Cryptography.RNGCryptoServiceProvider();
                keyBytes = new byte[32];
                FillRandomBytes(random, (byte[])keyBytes);
                engine = new DataProtector();
                isBinary = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// A file of exactly 32 bytes is taken as the raw key; any other length is reread as text.
        /// Any exception ends the method quietly. A missing file therefore leaves every field
        /// unchanged. A text line with no '|' fails at parts[1] after keyBytes has already been
        /// replaced.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadFromFile(string path)
        {
            global::System.String[] parts = default(global::System.String[]);
            try
            {
                global::System.IO.Stream stream = new global::System.IO.FileStream(path,
global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read, global::System.IO.FileShare.Read);
                global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(stream);
                bool loaded = false;
                // The length test reads the underlying stream, so a 32-byte file qualifies
                // whatever its content; 31 or 33 bytes falls through to the text path.
                if (GetStreamLength(GetBaseStream(reader)) == 32L)
                {
                    // The array allocated here is discarded at once, because the next line assigns
                    // the array returned by ReadBytes.
                    KeyBytes = new byte[GetStreamLength(GetBaseStream(reader))];
                    KeyBytes = (byte[])ReadBytes2(reader, (int)GetStreamLength(GetBaseStream(reader)));
                    loaded = true;
                    isBinary = true;
                }

                // BinaryReader.Close also closes its stream, so the second close is only a repeat
                // on an already closed stream.
                CloseReader(reader);
                CloseStream(stream);
                if (!loaded)
                {
                    isBinary = false;
                    // Opens the path again as text; only the first line is used, and an empty file
                    // makes ReadLine return null, which the split turns into an exception.
                    global::System.IO.StreamReader textReader = new global::System.IO.StreamReader(path);
                    try
                    {
                        string line = (string)ReadLine2(textReader);
                        parts = (string[])SplitText(line, new char[] { '|' });
                        keyBytes = DecodeBase64(parts[0]);
                        keyXml = parts[1];
                        engine = new DataProtector();
                        ImportXmlKey(Engine, keyXml);
                        // Compares the stored XML length with the engine's public-only export;
                        // when they differ, keyXml is replaced by an export that includes private
                        // parameters.
                        if (GetTextLength(keyXml) != GetTextLength(ExportXmlKey(Engine, false)))
                            keyXml = ExportXmlKey(Engine, true);
                    }
                    finally
                    {
                        if (textReader != null)
                            DisposeObject(textReader);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chooses the key format by the trimmed length: empty gives a fresh random key, 32
        /// characters map one character to one byte, 96 characters are 32 three-digit decimal
        /// groups, and anything else is base64 bytes, '|', then XML. A null text throws in TrimText
        /// and reaches the outer catch with nothing changed.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ParseKeyText(string text)
        {
            global::System.Security.Cryptography.RNGCryptoServiceProvider random = default(global::System.Security.Cryptography.RNGCryptoServiceProvider);
            int charIndex = default(int), groupIndex = default(int);
            string keyText = default(string);
            string[] parts = default(string[]);
            try
            {
                text = (string)TrimText(text);
                try
                {
                    if (TextEquals(text, string.Empty) || GetTextLength(text) == 0)
                    {
                        // Mirrors the default constructor: 32 random bytes and a new engine.
                        // keyXml is left as it was.
                        random = new global::System.Security.Cryptography.RNGCryptoServiceProvider();
                        keyBytes = new byte[32];
                        FillRandomBytes(random, keyBytes);
                        engine = new DataProtector();
                        isBinary = false;
                    }
                    else if (GetTextLength(text) == 32)
                    {
                        keyBytes = new byte[32];
                        // Each char is cast to byte, keeping only its low 8 bits: 'A' (65) becomes
                        // 65, and U+0141 also becomes 65. This branch leaves isBinary and the
                        // engine unchanged.
                        for (charIndex = 0; charIndex < 32; charIndex++)
                            ((byte[])keyBytes)[charIndex] = (byte)((char[])ToCharArray2(text))[charIndex];
                    }
                    else if (GetTextLength(text) == 96)
                    {
                        keyBytes = new byte[32];
                        // Group i covers characters 3i to 3i+2, so the last group starts at 93.
                        // "065" parses to 65; a group above 255 or with non-digits throws and
                        // falls to the inner catch.
                        for (groupIndex = 0; groupIndex < 32; groupIndex++)
                            ((byte[])keyBytes)[groupIndex] = ParseByte(SubstringText(text, groupIndex * 3, 3));
                        isBinary = true;
                    }
                    else
                    {
                        isBinary = false;
                        keyText = text;
                        // When no '|' is present, Split returns a single element, so parts[1]
                        // throws and the inner catch runs.
                        parts = (string[])SplitText(keyText, new char[] { '|' });
                        keyBytes = DecodeBase64(parts[0]);
                        keyXml = parts[1];
                        engine = new DataProtector();
                        ImportXmlKey(Engine, keyXml);
                        if (GetTextLength(keyXml) != GetTextLength(ExportXmlKey(Engine, false)))
                            keyXml = ExportXmlKey(Engine, true);
                    }
                }
                catch
                {
                    // Replaces the key with random bytes and a new engine, then imports the
                    // current keyXml. If that import throws, the outer catch ends the method with
                    // the random key and new engine already in place and isBinary not updated.
                    global::System.Security.Cryptography.RNGCryptoServiceProvider fallbackRandom = new global::System.Security.Cryptography.RNGCryptoServiceProvider();
                    keyBytes = new byte[32];
                    FillRandomBytes(fallbackRandom, keyBytes);
                    engine = new DataProtector();
                    ImportXmlKey(Engine, keyXml);
                    isBinary = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes base64 key bytes, the separator from string table entry 8754 and keyXml as one
        /// line with no newline. StreamWriter(path) creates the file or overwrites it. Unlike the
        /// other members, any exception is rethrown to the caller.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SaveToFile(string path)
        {
            try
            {
                global::System.IO.StreamWriter writer = new global::System.IO.StreamWriter(path);
                try
                {
                    WriteText(writer, ConcatText(EncodeBase64(keyBytes), StringTable.Messages.gx1Jhg4vKT(8754), keyXml));
                }
                finally
                {
                    // The writer must be disposed so that buffered text is flushed to the file;
                    // the finally block also runs when the write throws.
                    if (writer != null)
                        DisposeObject(writer);
                }
            }
            catch
            {
                throw;
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Same layout as SaveToFile but joined with string table entry 8760. It uses the
            // stored keyXml, so a holder built by the default constructor yields 44 base64
            // characters, the separator and an empty XML part.
            return (string)ConcatText(EncodeBase64(keyBytes), StringTable.Messages.gx1Jhg4vKT(8760), keyXml);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ExportKey()
        {
            try
            {
                // Exports the engine's public-only XML at call time rather than the stored keyXml.
                // If that throws, only the base64 key bytes are returned.
                return (string)ConcatText(EncodeBase64(keyBytes), StringTable.Messages.gx1Jhg4vKT(8766), ExportXmlKey(Engine, false));
            }
            catch
            {
                return (string)EncodeBase64(keyBytes);
            }
        }

        /// <summary>
        /// Hands out and accepts the array reference itself, so changes made through a returned
        /// array alter this holder's key.
        /// </summary>
        public byte[] KeyBytes
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (byte[])keyBytes; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { keyBytes = value; }
        }

        public bool IsBinary
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return isBinary; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { isBinary = value; }
        }

        /// <summary>
        /// Reads a whole file into an array sized to its length with one Read call. Any exception,
        /// such as a missing file, gives an empty array.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static byte[] ReadFileBytes(object path)
        {
            try
            {
                byte[] data = null;
                global::System.IO.FileStream stream = (global::System.IO.FileStream)OpenFile(path, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read, global::System.IO.FileShare.Read);
                try
                {
                    data = new byte[GetStreamLength(stream)];
                    ReadStream(stream, data, 0, data.Length);
                }
                finally
                {
                    CloseStream(stream);
                }
                return data;
            }
            catch
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// A null protector raises ArgumentNullException, which the catch absorbs. The engine then
        /// stays null and the Engine getter creates a new DataProtector on first use.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AlgorithmHolder(DataProtector protector)
        {
            PulseWatchdog();
            keyBytes = new byte[0];
            keyXml = "";
            i3APyerx8l9Wa2ySJsE(this);

            try
            {
                if (protector == null)
                    throw new global::System.ArgumentNullException(StringTable.Messages.gx1Jhg4vKT(8772));
                Engine = protector;
                isBinary = false;
            }
            catch
            {
            }
        }

        public DataProtector Engine
        {
            // Lazily creates the engine. If the DataProtector constructor throws, the exception is
            // absorbed and null is returned.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    if (engine == null)
                        engine = new DataProtector();
                }
                catch
                {
                }
                return (DataProtector)engine;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { engine = value; }
        }

        /// <summary>
        /// Creates the hash algorithm named by string table entry 8782 and passes it with data to
        /// the protector's LOrkAEGnd1. HashAlgorithm.Create returns null for an unknown name. Any
        /// exception, including a failed cast of protector, gives an empty array.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static byte[] ComputeProtectedHash(object protector, object data)
        {
            try
            {
                return (byte[])ProtectData(protector, data, CreateHashAlgorithm(StringTable.Messages.gx1Jhg4vKT(8782)));
            }
            catch
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// Same pattern as ComputeProtectedHash, using string table entry 8792 and n9Ik1tYJpD with
        /// the signature. Any exception gives false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool VerifyProtectedHash(object protector, object data, object signature)
        {
            try
            {
                return UnprotectData(protector, data, CreateHashAlgorithm(StringTable.Messages.gx1Jhg4vKT(8792)), signature);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only forwards to App.Core.Placeholder.DoNothing; both constructors call it first.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void PulseWatchdog()
        {
            App.Core.Placeholder.DoNothing();
        }

        /// <summary>
        /// Fills the whole buffer; all 32 bytes of a new key come from this one call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FillRandomBytes(object generator, object buffer)
        {
            ((global::System.Security.Cryptography.RandomNumberGenerator)generator).GetBytes((byte[])buffer);
        }

        /// <summary>
        /// Always returns the constant true.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ConstantTrue()
        {
            return true;
        }

        /// <summary>
        /// Always returns the constant false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ConstantFalse()
        {
            return false;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBaseStream(object reader)
        {
            return ((global::System.IO.BinaryReader)reader).BaseStream;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetStreamLength(object stream)
        {
            return ((global::System.IO.Stream)stream).Length;
        }

        /// <summary>
        /// ReadBytes may return fewer bytes than count if the stream ends early; the returned
        /// array's length shows how many were read.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadBytes2(object reader, int count)
        {
            return ((global::System.IO.BinaryReader)reader).ReadBytes(count);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseReader(object reader)
        {
            ((global::System.IO.BinaryReader)reader).Close();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseStream(object stream)
        {
            ((global::System.IO.Stream)stream).Close();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadLine2(object reader)
        {
            return ((global::System.IO.TextReader)reader).ReadLine();
        }

        /// <summary>
        /// Returns the pieces between separator characters; text without a separator gives a
        /// one-element array.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitText(object text, object separators)
        {
            return ((string)text).Split((char[])separators);
        }

        /// <summary>
        /// Throws FormatException on text that is not valid base64, which sends ParseKeyText to its
        /// fallback.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object DecodeBase64(object text)
        {
            return global::System.Convert.FromBase64String((string)text);
        }

        /// <summary>
        /// Throws InvalidCastException unless the engine derives from AsymmetricAlgorithm.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ImportXmlKey(object algorithm, object xml)
        {
            ((global::System.Security.Cryptography.AsymmetricAlgorithm)algorithm).FromXmlString((string)xml);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetTextLength(object text)
        {
            return ((string)text).Length;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ExportXmlKey(object algorithm, bool includePrivateParameters)
        {
            return ((global::System.Security.Cryptography.AsymmetricAlgorithm)algorithm).ToXmlString(includePrivateParameters);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object disposable)
        {
            ((global::System.IDisposable)disposable).Dispose();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object TrimText(object text)
        {
            return ((string)text).Trim();
        }

        /// <summary>
        /// String ==, so this compares values ordinally and two nulls are equal.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool TextEquals(object left, object right)
        {
            return (string)left == (string)right;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToCharArray2(object text)
        {
            return ((string)text).ToCharArray();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SubstringText(object text, int startIndex, int length)
        {
            return ((string)text).Substring(startIndex, length);
        }

        /// <summary>
        /// Parses decimal text; values above 255 throw OverflowException and non-digits throw
        /// FormatException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static byte ParseByte(object text)
        {
            return global::System.Convert.ToByte((string)text);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object EncodeBase64(object data)
        {
            return global::System.Convert.ToBase64String((byte[])data);
        }

        /// <summary>
        /// string.Concat treats a null part as empty, but the casts require each argument to be a
        /// string or null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatText(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteText(object writer, object text)
        {
            ((global::System.IO.TextWriter)writer).Write((string)text);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object OpenFile(object path, global::System.IO.FileMode mode, global::System.IO.FileAccess access, global::System.IO.FileShare share)
        {
            return global::System.IO.File.Open((string)path, mode, access, share);
        }

        /// <summary>
        /// Returns the number of bytes actually read, which may be fewer than count.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadStream(object stream, object buffer, int offset, int count)
        {
            return ((global::System.IO.Stream)stream).Read((byte[])buffer, offset, count);
        }

        /// <summary>
        /// Looks the algorithm up by name and returns null when the name is not recognised.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateHashAlgorithm(object name)
        {
            return global::System.Security.Cryptography.HashAlgorithm.Create((string)name);
        }

        /// <summary>
        /// Casts and forwards to DataProtector.LOrkAEGnd1 with the data and hash algorithm.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ProtectData(object protector, object data, object hashAlgorithm)
        {
            return ((DataProtector)protector).LOrkAEGnd1((byte[])data, (global::System.Security.Cryptography.HashAlgorithm)hashAlgorithm);
        }

        /// <summary>
        /// Casts and forwards to DataProtector.n9Ik1tYJpD with the data, hash algorithm and
        /// signature.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UnprotectData(object protector, object data, object hashAlgorithm, object signature)
        {
            return ((DataProtector)protector).n9Ik1tYJpD((byte[])data, (global::System.Security.Cryptography.HashAlgorithm)hashAlgorithm, (byte[])signature);
        }
    }
}
}
