/*
 * Implements raw RSA on BigNumber values with PKCS#1 v1.5 block formatting, as a subclass of RSA.
 * ImportParameters must run first to fill the key fields. Encryption builds a type 2 block of
 * random nonzero bytes and applies the public exponent, and decryption applies the private
 * exponent and strips that padding. Signing builds a type 1 block of 0xFF bytes, a digest prefix
 * and the hash, then applies the private exponent. Every transform works on blocks of exactly
 * KeySizeBytes, which comes from the constructor and not from the imported modulus.
 */
using System;
using System.Security.Cryptography;

namespace App.Licensing
{
  internal sealed partial class Crc32Support
  {
    internal partial class DataProtector : RSA
    {
      /// <summary>
      /// Block type bytes written at offset 1: type 1 marks signature blocks filled with 255, and
      /// type 2 marks encryption blocks filled with random nonzero bytes.
      /// </summary>
      private const int BlockTypePrivate = 1;
      private const int BlockTypePublic = 2;

      /// <summary>
      /// Digest prefixes copied ahead of the hash when signing; 18 bytes of Md5DigestInfo and 15
      /// bytes of Sha1DigestInfo are used.
      /// </summary>
      private static byte[] Md5DigestInfo;
      private static byte[] Sha1DigestInfo;

      /// <summary>
      /// Block length in bytes that every transform requires as input and produces as output: 128
      /// by default, or keySize / 8, so 2048 bits gives 256.
      /// </summary>
      private int KeySizeBytes;
      private BigNumber modulus;
      private BigNumber publicExponent;
      private BigNumber primeP;
      private BigNumber primeQ;
      private BigNumber exponentP;
      private BigNumber exponentQ;
      private BigNumber inverseQ;
      private BigNumber privateExponent;

      public DataProtector()
      {
        KeySizeBytes = 128;
      }

      public DataProtector(int keySize)
      {
        KeySizeBytes = keySize / 8;
      }

      /// <summary>
      /// Only the modulus and exponent are required; private parts that are absent stay null, so
      /// PrivateKeyTransform rejects input and ExportParameters(true) needs every private part to
      /// have been imported.
      /// </summary>
      public override void ImportParameters(RSAParameters parameters)
      {
        modulus = new BigNumber(parameters.Modulus);
        publicExponent = new BigNumber(parameters.Exponent);
        primeP = parameters.P != null ? new BigNumber(parameters.P) : null;
        primeQ = parameters.Q != null ? new BigNumber(parameters.Q) : null;
        exponentP = parameters.DP != null ? new BigNumber(parameters.DP) : null;
        exponentQ = parameters.DQ != null ? new BigNumber(parameters.DQ) : null;
        inverseQ = parameters.InverseQ != null ? new BigNumber(parameters.InverseQ) : null;
        privateExponent = parameters.D != null ? new BigNumber(parameters.D) : null;
      }

      public override RSAParameters ExportParameters(bool includePrivateParameters)
      {
        RSAParameters parameters = new RSAParameters();
        parameters.Modulus = modulus.GetBytes();
        parameters.Exponent = publicExponent.GetBytes();
        if (includePrivateParameters) {
          parameters.P = primeP.GetBytes();
          parameters.Q = primeQ.GetBytes();
          parameters.DP = exponentP.GetBytes();
          parameters.DQ = exponentQ.GetBytes();
          parameters.InverseQ = inverseQ.GetBytes();
          parameters.D = privateExponent.GetBytes();
        }
        return parameters;
      }

      /// <summary>
      /// Rejects input that is not exactly KeySizeBytes long, input when there is no modulus, or a
      /// value not below the modulus, then raises the value to the public exponent. The byte form
      /// goes through AlignToLength with KeySizeBytes, because callers index the output as a full
      /// block.
      /// </summary>
      public byte[] PublicKeyTransform(byte[] data)
      {
        if (data.Length != KeySizeBytes)
          throw new ArgumentException(StringTable.Messages.Get(7500));
        if (ReferenceEquals(modulus, null))
          throw new ArgumentException(StringTable.Messages.Get(7572));
        BigNumber value = new BigNumber(data);
        if (value >= modulus)
          throw new ArgumentException(StringTable.Messages.Get(7598));
        value = value.ModPow(publicExponent, modulus);
        byte[] result = value.GetBytes();
        return AlignToLength(result, KeySizeBytes);
      }

      /// <summary>
      /// Same checks and steps as PublicKeyTransform, but with the private exponent; D must have
      /// been imported.
      /// </summary>
      public byte[] PrivateKeyTransform(byte[] data)
      {
        if (data.Length != KeySizeBytes)
          throw new ArgumentException(StringTable.Messages.Get(7644));
        if (ReferenceEquals(privateExponent, null))
          throw new ArgumentException(StringTable.Messages.Get(7716));
        BigNumber value = new BigNumber(data);
        if (value >= modulus)
          throw new ArgumentException(StringTable.Messages.Get(7758));
        value = value.ModPow(privateExponent, modulus);
        byte[] result = value.GetBytes();
        return AlignToLength(result, KeySizeBytes);
      }

      /// <summary>
      /// Checks that p times q equals the modulus and that the public exponent shares no factor
      /// with (p-1)(q-1). For example, p=5 and q=11 give 40, so e=3 passes and e=5 fails.
      /// </summary>
      public bool ValidateKeyConsistency()
      {
        BigNumber product = primeP * primeQ;
        if (product != modulus)
          return false;
        BigNumber pMinusOne = primeP - 1;
        BigNumber qMinusOne = primeQ - 1;
        BigNumber phi = pMinusOne * qMinusOne;
        BigNumber gcd = publicExponent.Gcd(phi);
        if (gcd != 1)
          return false;
        return true;
      }

      /// <summary>
      /// OAEP is refused. With 128-byte blocks and 20 data bytes, paddingLength is 105, giving 00
      /// 02, 105 random nonzero bytes, 00, then the 20 bytes. At least 8 padding bytes are
      /// required, so data can be at most 117 bytes.
      /// </summary>
      public byte[] PadForEncryption(byte[] data, bool useOaep)
      {
        if (useOaep)
          throw new ArgumentException(StringTable.Messages.Get(7804));
        int dataLength = data.Length;
        int paddingLength = KeySizeBytes - 3 - dataLength;
        if (paddingLength < 8)
          throw new ArgumentException(StringTable.Messages.Get(7874));

        byte[] block = new byte[KeySizeBytes];
        block[0] = 0;
        block[1] = BlockTypePublic;
        byte[] padding = new byte[paddingLength];
        RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
        // Nonzero padding makes the 00 separator the first zero after the header, which
        // UnpadDecryption relies on to find the data.
        random.GetNonZeroBytes(padding);
        Array.Copy(padding, 0, block, 2, paddingLength);
        block[paddingLength + 2] = 0;
        Array.Copy(data, 0, block, paddingLength + 3, dataLength);
        return PublicKeyTransform(block);
      }

      public byte[] UnpadDecryption(byte[] data, bool useOaep)
      {
        if (useOaep)
          throw new ArgumentException(StringTable.Messages.Get(7906));
        byte[] block = PrivateKeyTransform(data);
        if (block[0] != 0 || block[1] != BlockTypePublic)
          throw new ArgumentException(StringTable.Messages.Get(7976));

        // Scans from index 2 for the first zero, and throws if the last byte is reached without
        // one. If the zero sits at index 107 of 128, the data starts at 108 and 20 bytes are
        // returned.
        int length = block.Length;
        int index = 2;
        while (index < length - 1 && block[index] != 0)
          index++;
        if (index >= length - 1)
          throw new ArgumentException(StringTable.Messages.Get(8026));
        index++;

        int resultLength = length - index;
        byte[] result = new byte[resultLength];
        Array.Copy(block, index, result, 0, resultLength);
        return result;
      }

      /// <summary>
      /// Compares the algorithm string case-insensitively with OIDs mapped from two string table
      /// entries; anything else throws, so the Md2, Md4 and None kinds never come from here.
      /// </summary>
      public HashAlgorithmKind GetHashKind(string algorithm)
      {
        if (string.Compare(algorithm, CryptoConfig.MapNameToOID(StringTable.Messages.Get(8060)), true) == 0)
          return HashAlgorithmKind.Md5;
        if (string.Compare(algorithm, CryptoConfig.MapNameToOID(StringTable.Messages.Get(8070)), true) == 0)
          return HashAlgorithmKind.Sha1;
        throw new ArgumentException(StringTable.Messages.Get(8082));
      }

      /// <summary>
      /// Resolves the kind from the OID and hands off to PadForSignature, which also applies the
      /// private exponent.
      /// </summary>
      public byte[] SignHash(byte[] hash, string algorithm)
      {
        HashAlgorithmKind kind = GetHashKind(algorithm);
        return PadForSignature(hash, kind);
      }

      /// <summary>
      /// The constants 35 and 34 are prefix length plus hash length: 15+20 and 18+16. With 128-byte
      /// blocks and SHA-1, paddingLength is 90, giving 00 01, 90 bytes of 255, 00, 15 prefix bytes
      /// and 20 hash bytes. The None kind copies the hash with no prefix.
      /// </summary>
      public byte[] PadForSignature(byte[] hash, HashAlgorithmKind kind)
      {
        int hashLength = hash.Length;
        int paddingLength = 0;
        switch (kind) {
        case HashAlgorithmKind.None:
          paddingLength = KeySizeBytes - 3 - hashLength;
          break;
        case HashAlgorithmKind.Sha1:
          if (hashLength != 20)
            throw new ArgumentException(StringTable.Messages.Get(8206));
          paddingLength = KeySizeBytes - 3 - 35;
          break;
        case HashAlgorithmKind.Md2:
        case HashAlgorithmKind.Md4:
        case HashAlgorithmKind.Md5:
          if (hashLength != 16)
            throw new ArgumentException(StringTable.Messages.Get(8138));
          paddingLength = KeySizeBytes - 3 - 34;
          break;
        }
        if (paddingLength < 8)
          throw new ArgumentException(StringTable.Messages.Get(8276));

        byte[] block = new byte[KeySizeBytes];
        block[0] = 0;
        block[1] = BlockTypePrivate;
        for (int i = 0; i < paddingLength; i++)
          block[i + 2] = 255;
        block[paddingLength + 2] = 0;

        switch (kind) {
        case HashAlgorithmKind.None:
          Array.Copy(hash, 0, block, paddingLength + 3, hashLength);
          break;
        case HashAlgorithmKind.Sha1:
          Array.Copy(Sha1DigestInfo, 0, block, paddingLength + 3, 15);
          Array.Copy(hash, 0, block, paddingLength + 3 + 15, hashLength);
          break;
        case HashAlgorithmKind.Md2:
        case HashAlgorithmKind.Md4:
        case HashAlgorithmKind.Md5:
          Array.Copy(Md5DigestInfo, 0, block, paddingLength + 3, 18);
          // Overwrites offset 13 of the copied prefix with the numeric kind value, so one prefix
          // table serves Md2, Md4 and Md5.
          block[paddingLength + 3 + 13] = (byte)kind;
          Array.Copy(hash, 0, block, paddingLength + 3 + 18, hashLength);
          break;
        }
        return PrivateKeyTransform(block);
      }

      /// <summary>
      /// Resolves the kind the same way SignHash does, then passes hash, signature and kind to
      /// VerifyHashCore.
      /// </summary>
      public bool VerifyHash(byte[] hash, string algorithm, byte[] signature)
      {
        HashAlgorithmKind kind = GetHashKind(algorithm);
        return VerifyHashCore(hash, signature, kind);
      }
    }
  }
}
