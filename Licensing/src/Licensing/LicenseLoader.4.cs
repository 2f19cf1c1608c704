/*
 * Implements an RSA subclass that holds key parts as BigNumber values and runs raw public and
 * private modular operations, plus PKCS #1 v1.5 block padding: block type 2 with random nonzero
 * filler for data, and block type 1 with 0xFF filler for hashes. Callers first import a key with
 * ImportParameters. For data they then use PadPkcs1Type2 and UnpadPkcs1Type2; for hashes they use
 * SignData or OaepEncrypt and VerifyData or VerifySignature. Each of these builds or checks a
 * keyBytes-long block around PublicEncrypt or PrivateDecrypt, and that length is fixed by the
 * constructor. A small ColorCodec helper wraps three drawing and string calls that take untyped
 * object arguments.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using v;

namespace Licensing
{
    internal sealed partial class LicenseLoader
    {
        internal partial class ColorCodec
        {
            /// <summary>
            /// The three-argument Color.FromArgb makes the color fully opaque, and it throws
            /// ArgumentException if any component falls outside 0 to 255.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Color ArgbColor(int red, int green, int blue)
            {
                return Color.FromArgb(red, green, blue);
            }

            /// <summary>
            /// Both object arguments are cast, so anything other than a Graphics and an Icon throws
            /// InvalidCastException; x and y place the icon's upper-left corner.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void DrawIconAt(object graphics, object icon, int x, int y)
            {
                ((Graphics)graphics).DrawIcon((Icon)icon, x, y);
            }

            /// <summary>
            /// A non-string argument throws InvalidCastException at the cast, and a null one throws
            /// NullReferenceException when Length is read.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int StringLength(object text)
            {
                return ((string)text).Length;
            }
        }

        internal partial class KeyHolder : RSA
        {
            private const int PaddingTypeOne = 1;
            private const int PaddingTypeTwo = 2;
            /// <summary>
            /// OaepPad copies 18 bytes from here after the separator for the MD schemes, and
            /// VerifyPkcs1Padding compares against it; presetBlockB plays the same role with 15
            /// bytes for Sha1.
            /// </summary>
            private static object presetBlockA;
            private static object presetBlockB;
            /// <summary>
            /// Block length in bytes. Every raw operation and padding method requires or produces
            /// blocks exactly this long, and KeySize reports it times 8.
            /// </summary>
            private int keyBytes;
            private object modulus;
            private object publicExponent;
            private object primeP;
            private object primeQ;
            private object exponentP;
            private object exponentQ;
            private object inverseQ;
            private object privateExponent;

            /// <summary>
            /// With no size given, blocks are 128 bytes, so KeySize reports 1024.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public KeyHolder()
            {
                anx();
                any(this);
                keyBytes = 128;
            }

            /// <summary>
            /// Integer division drops any remainder: 2048 gives 256-byte blocks, while 1020 gives
            /// 127 and KeySize then reports 1016.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public KeyHolder(int keySize)
            {
                anx();
                any(this);
                keyBytes = keySize / 8;
            }

            /// <summary>
            /// P, Q, DP, DQ, InverseQ and D stay null when absent, so a public-only import leaves
            /// PrivateDecrypt refusing to run. keyBytes is not touched here and keeps the
            /// constructor's value for all later length checks.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void ImportParameters(RSAParameters parameters)
            {
                modulus = new BigNumber(parameters.Modulus);
                publicExponent = new BigNumber(parameters.Exponent);
                primeP = ((parameters.P == null) ? null : new BigNumber(parameters.P));
                primeQ = ((parameters.Q == null) ? null : new BigNumber(parameters.Q));
                exponentP = ((parameters.DP == null) ? null : new BigNumber(parameters.DP));
                exponentQ = ((parameters.DQ == null) ? null : new BigNumber(parameters.DQ));
                inverseQ = ((parameters.InverseQ == null) ? null : new BigNumber(parameters.InverseQ));
                privateExponent = ((parameters.D == null) ? null : new BigNumber(parameters.D));
            }

            /// <summary>
            /// Private parts are exported only on request; each stored value passes through aog and
            /// is cast to byte[].
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override RSAParameters ExportParameters(bool includePrivateParameters)
            {
                RSAParameters result = default(RSAParameters);
                result.Modulus = (byte[])aog(modulus);
                result.Exponent = (byte[])aog(publicExponent);
                if (includePrivateParameters)
                {
                    result.P = (byte[])aog(primeP);
                    result.Q = (byte[])aog(primeQ);
                    result.DP = (byte[])aog(exponentP);
                    result.DQ = (byte[])aog(exponentQ);
                    result.InverseQ = (byte[])aog(inverseQ);
                    result.D = (byte[])aog(privateExponent);
                }

                return result;
            }

            /// <summary>
            /// Raw public-key operation on one block: the input must be exactly keyBytes long, a
            /// modulus must be imported, and aoh(number, modulus) must be false. The number is then
            /// combined with publicExponent and modulus through aoi, and the result is handed to
            /// ant together with keyBytes.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] PublicEncrypt(byte[] data)
            {
                if (data.Length != keyBytes)
                    throw new ArgumentException(ResourceKeys.abj(10074));
                if (modulus == null)
                    throw new ArgumentException(ResourceKeys.abj(10146));

                BigNumber number = new BigNumber(data);
                if (aoh(number, modulus))
                    throw new ArgumentException(ResourceKeys.abj(10172));

                number = (BigNumber)aoi(number, publicExponent, modulus);
                byte[] result = (byte[])aog(number);
                return ant(result, keyBytes);
            }

            /// <summary>
            /// Mirror of PublicEncrypt that uses privateExponent, so it needs a key imported with
            /// D. It is the step behind both UnpadPkcs1Type2 and OaepPad.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] PrivateDecrypt(byte[] data)
            {
                if (data.Length != keyBytes)
                    throw new ArgumentException(ResourceKeys.abj(10218));
                if (privateExponent == null)
                    throw new ArgumentException(ResourceKeys.abj(10290));

                BigNumber number = new BigNumber(data);
                if (aoh(number, modulus))
                    throw new ArgumentException(ResourceKeys.abj(10332));

                number = (BigNumber)aoi(number, privateExponent, modulus);
                byte[] result = (byte[])aog(number);
                return ant(result, keyBytes);
            }

            /// <summary>
            /// Returns false as soon as aok flags primeP combined with primeQ against modulus, or
            /// aoo flags the aon value of publicExponent and the derived value against 1. It reads
            /// primeP and primeQ, which ImportParameters leaves null when P or Q is absent.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool CheckConsistency()
            {
                BigNumber product = (BigNumber)aoj(primeP, primeQ);
                if (aok(product, modulus))
                    return false;

                BigNumber primePLessOne = (BigNumber)aom(primeP, aol(1));
                BigNumber primeQLessOne = (BigNumber)aom(primeQ, aol(1));
                BigNumber totient = (BigNumber)aoj(primePLessOne, primeQLessOne);
                BigNumber divisor = (BigNumber)aon(publicExponent, totient);
                if (aoo(divisor, 1u))
                    return false;

                return true;
            }

            /// <summary>
            /// Worked example: with keyBytes 128 and 20 data bytes, paddingLength is 105, giving 00
            /// 02, 105 filler bytes, 00, then the data, 128 bytes in all. The 8-byte minimum caps
            /// data at keyBytes minus 11, which is 117 here.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] PadPkcs1Type2(byte[] data, bool useOaep)
            {
                if (useOaep)
                    throw new ArgumentException(ResourceKeys.abj(10378));

                int dataLength = data.Length;
                int paddingLength = keyBytes - 3 - dataLength;
                if (paddingLength < 8)
                    throw new ArgumentException(ResourceKeys.abj(10448));

                byte[] block = new byte[keyBytes];
                block[0] = 0;
                block[1] = 2;
                byte[] padding = new byte[paddingLength];
                RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
                aop(random, padding);
                // After this loop no filler byte is zero. A random zero takes the low byte of its
                // index, and any index whose low byte is 0 (0, 256, ...) is forced to 1.
                // UnpadPkcs1Type2 depends on this, because the first zero after the header marks
                // where the data starts.
                for (int index = 0; index < paddingLength; index++)
                {
                    if (padding[index] == 0)
                        padding[index] = (byte)index;
                    if ((byte)index == 0)
                        padding[index] = 1;
                }

                aoq(padding, 0, block, 2, paddingLength);
                // This single zero separates the filler from the data. It sits at paddingLength +
                // 2, so the data begins at paddingLength + 3 and ends exactly at keyBytes.
                block[paddingLength + 2] = 0;
                aoq(data, 0, block, paddingLength + 3, dataLength);
                return PublicEncrypt(block);
            }

            /// <summary>
            /// Reverses PadPkcs1Type2: it runs the private operation, requires the 00 02 header,
            /// and returns everything after the first zero found from index 2 onward.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] UnpadPkcs1Type2(byte[] data, bool useOaep)
            {
                if (useOaep)
                    throw new ArgumentException(ResourceKeys.abj(10480));

                byte[] block = PrivateDecrypt(data);
                if (block[0] != 0 || block[1] != 2)
                    throw new ArgumentException(ResourceKeys.abj(10550));

                int length = block.Length;
                int index = 2;
                // If no zero appears before the final byte, the block is rejected. For example, a
                // zero at index 100 of a 128-byte block yields 27 data bytes; a zero at index 127
                // is never reached and throws.
                while (true)
                {
                    if (index >= length - 1)
                        throw new ArgumentException(ResourceKeys.abj(10600));
                    if (block[index] == 0)
                        break;
                    index++;
                }

                index++;
                int resultLength = length - index;
                byte[] result = new byte[resultLength];
                aoq(block, index, result, 0, resultLength);
                return result;
            }

            /// <summary>
            /// Compares name with two resource strings through aos, passing true as the third
            /// argument; a zero result selects Md5 or Sha1, and any other name throws.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public PadScheme ResolveHashScheme(string name)
            {
                if (aos(name, aor(ResourceKeys.abj(10634)), true) == 0)
                    return PadScheme.Md5;
                if (aos(name, aor(ResourceKeys.abj(10644)), true) == 0)
                    return PadScheme.Sha1;

                throw new ArgumentException(ResourceKeys.abj(10656));
            }

            /// <summary>
            /// Resolves the hash name and returns OaepPad's result, which is a private-key
            /// operation over a type-1 block that wraps the given hash.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] OaepEncrypt(byte[] data, string hashName)
            {
                PadScheme scheme = ResolveHashScheme(hashName);
                return OaepPad(data, scheme);
            }

            /// <summary>
            /// Builds 00 01, then paddingLength 0xFF bytes, then 00, then a scheme prefix and the
            /// hash, and applies the private operation. Example with Sha1 and keyBytes 128:
            /// paddingLength is 128 - 3 - 35 = 90, and 2 + 90 + 1 + 15 + 20 = 128.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] OaepPad(byte[] hash, PadScheme scheme)
            {
                int hashLength = hash.Length;
                int paddingLength = 0;
                switch (scheme)
                {
                    case PadScheme.Md2:
                    case PadScheme.Md4:
                    case PadScheme.Md5:
                        if (hashLength != 16)
                            throw new ArgumentException(ResourceKeys.abj(10712));
                        paddingLength = keyBytes - 3 - 34;
                        break;
                    case PadScheme.Sha1:
                        if (hashLength != 20)
                            throw new ArgumentException(ResourceKeys.abj(10780));
                        paddingLength = keyBytes - 3 - 35;
                        break;
                    case PadScheme.None:
                        paddingLength = keyBytes - 3 - hashLength;
                        break;
                }

                // A scheme outside the listed cases leaves paddingLength at 0, so it is rejected
                // here as well.
                if (paddingLength < 8)
                    throw new ArgumentException(ResourceKeys.abj(10850));

                byte[] block = new byte[keyBytes];
                block[0] = 0;
                block[1] = 1;
                for (int index = 0; index < paddingLength; index++)
                    block[index + 2] = byte.MaxValue;
                block[paddingLength + 2] = 0;

                switch (scheme)
                {
                    case PadScheme.None:
                        aoq(hash, 0, block, paddingLength + 3, hashLength);
                        break;
                    case PadScheme.Sha1:
                        aoq(presetBlockB, 0, block, paddingLength + 3, 15);
                        aoq(hash, 0, block, paddingLength + 3 + 15, hashLength);
                        break;
                    case PadScheme.Md2:
                    case PadScheme.Md4:
                    case PadScheme.Md5:
                        aoq(presetBlockA, 0, block, paddingLength + 3, 18);
                        // Byte 13 of the copied prefix is replaced with the scheme's numeric
                        // value, and VerifyPkcs1Padding checks that same position.
                        block[paddingLength + 3 + 13] = (byte)(int)scheme;
                        aoq(hash, 0, block, paddingLength + 3 + 18, hashLength);
                        break;
                }

                // The finished block must be exactly keyBytes long to pass PrivateDecrypt's length
                // check, which the padding arithmetic above guarantees.
                return PrivateDecrypt(block);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifySignature(byte[] hash, string hashName, byte[] signature)
            {
                PadScheme scheme = ResolveHashScheme(hashName);
                return VerifyPkcs1Padding(hash, signature, scheme);
            }

            /// <summary>
            /// Returns false instead of throwing for every structural mismatch: a wrong signature
            /// length, a header other than 00 01, or a tail that does not match. PublicEncrypt can
            /// still throw when aoh rejects the value.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifyPkcs1Padding(byte[] hash, byte[] signature, PadScheme scheme)
            {
                if (signature.Length != keyBytes)
                    return false;

                byte[] block = PublicEncrypt(signature);
                if (block[0] != 0 || block[1] != 1)
                    return false;

                int length = block.Length;
                int index = 2;
                // Every byte between the header and the separator must be 0xFF. A separator that
                // is missing before the last byte fails the check.
                while (true)
                {
                    if (index >= length - 1)
                        return false;
                    byte value = block[index];
                    if (value == 0)
                        break;
                    if (value != byte.MaxValue)
                        return false;
                    index++;
                }

                index++;
                int remaining = length - index;
                // A 34-byte tail is treated as the 18-byte prefix followed by a 16-byte hash,
                // whatever scheme was passed in; the scheme is checked only through byte 13.
                if (remaining == 34)
                {
                    if (block[index + 13] != (byte)(int)scheme)
                        return false;
                    // The block is a local copy, so zeroing byte 13 here only makes the 18-byte
                    // comparison with presetBlockA see 0 at that position.
                    block[index + 13] = 0;
                    if (!ans(block, index, (byte[])presetBlockA, 0, 18))
                        return false;
                    return ans(block, index + 18, hash, 0, 16);
                }

                // A 35-byte tail is accepted only for Sha1, as the 15-byte presetBlockB followed
                // by a 20-byte hash.
                if (remaining == 35 && scheme == PadScheme.Sha1)
                {
                    if (!ans(block, index, (byte[])presetBlockB, 0, 15))
                        return false;
                    return ans(block, index + 15, hash, 0, 20);
                }

                // Any other tail must be the bare hash, with exactly its length and the None
                // scheme.
                if (remaining != hash.Length)
                    return false;
                if (scheme != PadScheme.None)
                    return false;

                return ans(block, index, hash, 0, remaining);
            }

            /// <summary>
            /// anw picks the scheme from the algorithm and aot produces the hash bytes, which
            /// OaepPad then pads and runs through the private operation. VerifyData repeats the
            /// same two steps before checking.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] SignData(byte[] data, HashAlgorithm hashAlgorithm)
            {
                PadScheme scheme = anw(hashAlgorithm);
                byte[] hash = (byte[])aot(hashAlgorithm, data);
                return OaepPad(hash, scheme);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifyData(byte[] data, HashAlgorithm hashAlgorithm, byte[] signature)
            {
                PadScheme scheme = anw(hashAlgorithm);
                byte[] hash = (byte[])aot(hashAlgorithm, data);
                return VerifyPkcs1Padding(hash, signature, scheme);
            }

            /// <summary>
            /// The RSA base-class raw operations map straight to the public and private block
            /// operations, with the same keyBytes length rule.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] EncryptValue(byte[] data)
            {
                return PublicEncrypt(data);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] DecryptValue(byte[] data)
            {
                return PrivateDecrypt(data);
            }

            public override string KeyExchangeAlgorithm
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return ResourceKeys.abj(10882);
                }
            }

            public override string SignatureAlgorithm
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return ResourceKeys.abj(10916);
                }
            }

            /// <summary>
            /// The size is fixed at construction; assigning it always throws.
            /// </summary>
            public override int KeySize
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return keyBytes * 8;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    throw new ArgumentException();
                }
            }

            /// <summary>
            /// Clears every key part but keeps keyBytes, so later calls fail the modulus or
            /// privateExponent null checks.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void Dispose(bool disposing)
            {
                modulus = null;
                publicExponent = null;
                primeP = null;
                primeQ = null;
                exponentP = null;
                exponentQ = null;
                inverseQ = null;
                privateExponent = null;
            }
        }
    }
}
