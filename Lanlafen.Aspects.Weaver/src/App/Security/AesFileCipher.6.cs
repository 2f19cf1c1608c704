/*
 * Provides two nested parts of AesFileCipher: ColorCodec, whose one-line members cast object
 * arguments and forward to string, Convert, System.Drawing, AesFileCipher and Bootstrap calls, and
 * KeyHolder, an RSA subclass that keeps key parts as BigNumber values. ImportParameters must run
 * first, because every KeyHolder operation reads the fields it fills. EncryptWithPublicKey and
 * DecryptPrivate accept only blocks exactly blockSize bytes long. PadAndEncrypt and
 * DecryptAndUnpad wrap them with the block layout 0x00, 0x02, nonzero filler, 0x00, message.
 */
using System;

using System.Security.Cryptography;
using System.Drawing;

#pragma warning disable 169

#pragma warning disable
namespace App.Security
{
	internal sealed partial class AesFileCipher
	{
		internal partial class ColorCodec
		{
			/// <summary>
			/// Every ColorCodec member is a single expression whose casts throw
			/// InvalidCastException when an argument has another runtime type; NoInlining keeps
			/// each one a separate call.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ConcatTwo(object e, object o){return (string)e+(string)o;}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object SubstringOf(object e, int o, int r){return ((string)e).Substring(o,r);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ConcatAll(object e){return string.Concat((string[])e);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool AlwaysTrue(){return true;}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool AlwaysFalse(){return false;}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object InvokeFlagOperationA(bool e, bool o, bool r, bool t){return AesFileCipher.r24XFCfpyB(e,o,r,t);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object InvokeFlagOperationB(bool e, bool o, bool r, bool t){return AesFileCipher.BuildKeyString(e,o,r,t);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object InvokeFlagOperationC(bool e, bool o, bool r, bool t){return AesFileCipher.ComputeMd5Hex(e,o,r,t);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object InvokeFlagOperationD(bool e, bool o, bool r, bool t){return AesFileCipher.ComputeMd5HexAlternate(e,o,r,t);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object InvokeObjectOperation(object e){return AesFileCipher.tMAXelIHVa(e);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object InvokeFlagOperationE(bool e, bool o, bool r, bool t){return AesFileCipher.BuildPathString(e,o,r,t);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void ResetState(){Bootstrap.Initializer.WarmUp();}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ConcatThree(object e, object o, object r){return (string)e+(string)o+(string)r;}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static byte ParseByte(object e){return Convert.ToByte((string)e);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Drawing.Color MakeColor(int e, int o, int r){return System.Drawing.Color.FromArgb(e, o, r);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void DrawIconAt(object e, object o, int r, int t){((System.Drawing.Graphics)e).DrawIcon((System.Drawing.Icon)o, r, t);}			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetLength(object e){return ((string)e).Length;}		}
		internal partial class KeyHolder : RSA
		{
			private const int FirstMarker = 1;
			private const int SecondMarker = 2;
			private static object md5DigestPrefix;
			private static object sha1DigestPrefix;

			/// <summary>
			/// Measured in bytes, not bits, and compared with the exact length of every input
			/// block.
			/// </summary>
			private int blockSize;
			/// <summary>
			/// Fields hold different parts than their names say, going by ImportParameters:
			/// inverseQ is the modulus, dq the public exponent, dp is P, primeQ is Q, p is DP,
			/// primeExponentQ is DQ, crtCoefficient is InverseQ and privateExponent is D.
			/// </summary>
			private object inverseQ;
			private object dq;
			private object dp;
			private object primeQ;
			private object p;
			private object primeExponentQ;
			private object crtCoefficient;
			private object privateExponent;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public KeyHolder()
			{
				// 128 bytes is the block length of a 1024-bit modulus.
				blockSize = 128;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public KeyHolder(int e)
			{
				// e is a bit count: 2048 gives 256 bytes, and integer division drops any
				// remainder, so 1020 gives 127.
				blockSize = e / 8;
			}

			/// <summary>
			/// Modulus and Exponent are always wrapped, while each private part is wrapped only
			/// when the osyb9pi8bTvhCNYgHSG test against null fails; otherwise its field is set to
			/// null, which DecryptPrivate checks for privateExponent.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void ImportParameters(RSAParameters e){inverseQ=new BigNumber(e.Modulus);dq=new BigNumber(e.Exponent);dp=!osyb9pi8bTvhCNYgHSG(e.P,null)?(object)new BigNumber(e.P):null;primeQ=!osyb9pi8bTvhCNYgHSG(e.Q,null)?(object)new BigNumber(e.Q):null;p=!osyb9pi8bTvhCNYgHSG(e.DP,null)?(object)new BigNumber(e.DP):null;primeExponentQ=!osyb9pi8bTvhCNYgHSG(e.DQ,null)?(object)new BigNumber(e.DQ):null;crtCoefficient=!osyb9pi8bTvhCNYgHSG(e.InverseQ,null)?(object)new BigNumber(e.InverseQ):null;privateExponent=!osyb9pi8bTvhCNYgHSG(e.D,null)?(object)new BigNumber(e.D):null;}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override RSAParameters ExportParameters(bool e)
			{
				RSAParameters o = default(RSAParameters);
				o.Modulus = (byte[])AAweCZicFiEbUvGeKt7(inverseQ);
				o.Exponent = (byte[])AAweCZicFiEbUvGeKt7(dq);
				// Private parts are exported only when e is true; Modulus and Exponent are always
				// exported.
				if (e)
				{
					o.P = (byte[])AAweCZicFiEbUvGeKt7(dp);
					o.Q = (byte[])AAweCZicFiEbUvGeKt7(primeQ);
					o.DP = (byte[])AAweCZicFiEbUvGeKt7(p);
					o.DQ = (byte[])AAweCZicFiEbUvGeKt7(primeExponentQ);
					o.InverseQ = (byte[])AAweCZicFiEbUvGeKt7(crtCoefficient);
					o.D = (byte[])AAweCZicFiEbUvGeKt7(privateExponent);
				}
				return o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public byte[] EncryptWithPublicKey(byte[] e)
			{
				// Nothing is padded here, so callers must supply a full block, as PadAndEncrypt
				// does.
				if (e.Length != blockSize)
					throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8042));
				// The modulus must have been imported before any block can be processed.
				if (osyb9pi8bTvhCNYgHSG(inverseQ, null))
					throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8114));
				BigNumber o = new BigNumber(e);
				if (QIxnQ0itDVXWOq1VG7p(o, inverseQ))
					throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8140));
				// The public path combines the block with dq and the modulus, whereas
				// DecryptPrivate uses privateExponent with the same modulus.
				o = (BigNumber)rBWac4iRtemy1TugTnD(o, dq, inverseQ);
				byte[] r = (byte[])AAweCZicFiEbUvGeKt7(o);
				return pwlq0UFusr(r, blockSize);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public byte[] DecryptPrivate(byte[] e)
			{
				if (e.Length != blockSize)
					throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8186));
				// A key imported without D stops here, so only a full private import can decrypt.
				if (osyb9pi8bTvhCNYgHSG(privateExponent, null))
					throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8258));
				BigNumber o = new BigNumber(e);
				if (QIxnQ0itDVXWOq1VG7p(o, inverseQ))
					throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8300));
				o = (BigNumber)rBWac4iRtemy1TugTnD(o, privateExponent, inverseQ);
				byte[] r = (byte[])AAweCZicFiEbUvGeKt7(o);
				return pwlq0UFusr(r, blockSize);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool VerifyKeyParts()
			{
				// Reads P from dp and Q from primeQ, so it needs a full private import; the first
				// test compares their combination with the modulus and returns false on a
				// mismatch.
				BigNumber e = (BigNumber)a87H3LiEP2yVCbfYAN3(dp, primeQ);
				if (sLWmJxim2ptnLsOPQBS(e, inverseQ))
					return false;
				// Each prime is combined with the value from Nhk3dPixWmv4Z7cvasB(1), and the
				// public exponent is then checked against the combination of the two results; the
				// method succeeds only if that check against 1u passes.
				BigNumber o = (BigNumber)L8OPdai1D29Ua24udsJ(dp, Nhk3dPixWmv4Z7cvasB(1));
				BigNumber r = (BigNumber)L8OPdai1D29Ua24udsJ(primeQ, Nhk3dPixWmv4Z7cvasB(1));
				BigNumber t = (BigNumber)a87H3LiEP2yVCbfYAN3(o, r);
				BigNumber ak = (BigNumber)Lugs6Oizw9J45xhm8My(dq, t);
				return !QRr6aiFwNjSFZjLTDcU(ak, 1u);
			}

/// <summary>
/// Unsupported names throw in ParseHashKind before SignHashValue is ever reached.
/// </summary>
public byte[] SignDataWithAlgorithm(byte[] e, string o){HashAlgorithmId r=ParseHashKind(o);return SignHashValue(e,r);}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public HashAlgorithmId ParseHashKind(string e)
			{
				// Only the two looked-up names map to Md5 or Sha1; any other name throws an
				// ArgumentException.
				if (w8w6M3FKwOSW1gNxhld(e, J15jvlFL4QNJtfBSFvH(ResourceLookup.MessageTable.f2ZLu9HUqh(8602)), true) == 0)
					return HashAlgorithmId.Md5;
				if (w8w6M3FKwOSW1gNxhld(e, J15jvlFL4QNJtfBSFvH(ResourceLookup.MessageTable.f2ZLu9HUqh(8612)), true) == 0)
					return HashAlgorithmId.Sha1;
				throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8624));
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public byte[] PadAndEncrypt(byte[] e, bool o)
			{
				// Only o == false is supported; true always throws.
				if (o)
					throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8346));
				int r = e.Length;
				// Three bytes are reserved for the 0x00 and 0x02 header and the 0x00 separator:
				// with blockSize 128 and a 100-byte message, t is 25, and a 118-byte message gives
				// t = 7 and throws, so 117 bytes is the longest accepted.
				int t = blockSize - 3 - r;
				if (t < 8)
					throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8416));
				byte[] block = new byte[blockSize];
				block[0] = 0;
				block[1] = 2;
				byte[] padding = new byte[t];
				RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
				fSu2AgFsfHW7XjANfcj(rng, padding);
				// Filler bytes must be nonzero, or DecryptAndUnpad would take them for the
				// separator: a zero at index 5 becomes 5, and when (byte)index is 0 (index 0, 256,
				// and so on) the byte is forced to 1.
				for (int index = 0; index < t; index++)
				{
					if (padding[index] == 0)
						padding[index] = (byte)index;
					if ((byte)index == 0)
						padding[index] = 1;
				}
				// The filler fills positions 2 to t+1, the separator sits at t+2, and the message
				// starts at t+3, giving 3 + t + r = blockSize bytes.
				BR69CrFh5Xm7LLXBYmY(padding, 0, block, 2, t);
				block[t + 2] = 0;
				BR69CrFh5Xm7LLXBYmY(e, 0, block, t + 3, r);
				return EncryptWithPublicKey(block);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public byte[] DecryptAndUnpad(byte[] e, bool o)
			{
				if (o)
					throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8448));
				byte[] r = DecryptPrivate(e);
				// Any block that does not start with 0x00, 0x02 is rejected before the scan.
				if (r[0] != 0 || r[1] != 2)
					throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8518));
				int t = r.Length;
				int index = 2;
				while (true)
				{
					// The scan for the first zero starts at index 2 and stops before the last
					// byte, so a block with no separator, or with one only in its final byte,
					// throws.
					if (index >= t - 1)
						throw new ArgumentException(ResourceLookup.MessageTable.f2ZLu9HUqh(8568));
					if (r[index] == 0)
						break;
					index++;
				}
				// Skips the separator: in a 128-byte block with the zero at 27, the message is
				// bytes 28 to 127, 100 bytes long.
				index++;
				int length = t - index;
				byte[] result = new byte[length];
				BR69CrFh5Xm7LLXBYmY(r, index, result, 0, length);
				return result;
			}
		}
	}
}
