using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace App.Security
{
    internal sealed partial class AesFileCipher
    {
        /// <summary>
        /// Joins the selected values in the fixed order e, o, r, t. A separator is added only when
        /// the result is already non-empty, so there is never a leading separator. If no flag is
        /// set, this returns an empty string. If an earlier value is empty, the next part is joined
        /// without a separator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildKeyString(bool e, bool o, bool r, bool t)
        {
            string result = "";
            if (e)
            {
                result = (string)GetSourceValue();
            }
            if (o)
            {
                if (GetStringLength(result) > 0)
                {
                    result = (string)ConcatenatePair(result, ResourceLookup.MessageTable.GetString(4392));
                }
                result = (string)ConcatenatePair(result, GetRawValue());
            }
            if (r)
            {
                if (GetStringLength(result) > 0)
                {
                    result = (string)ConcatenatePair(result, ResourceLookup.MessageTable.GetString(4398));
                }
                result = (string)ConcatenatePair(result, GetEncodedValue());
            }
            if (t)
            {
                if (GetStringLength(result) > 0)
                {
                    result = (string)ConcatenatePair(result, ResourceLookup.MessageTable.GetString(4404));
                }
                result = (string)ConcatenatePair(result, GetStoredValue());
            }
            return result;
        }

        /// <summary>
        /// Uses the same joining rules as BuildKeyString, but with other separators and
        /// GetDecodedValue as the fourth part. The two outputs are not interchangeable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildPathString(bool e, bool o, bool r, bool t)
        {
            string result = "";
            if (e)
            {
                result = (string)GetSourceValue();
            }
            if (o)
            {
                if (GetStringLength(result) > 0)
                {
                    result = (string)ConcatenatePair(result, ResourceLookup.MessageTable.GetString(4410));
                }
                result = (string)ConcatenatePair(result, GetRawValue());
            }
            if (r)
            {
                if (GetStringLength(result) > 0)
                {
                    result = (string)ConcatenatePair(result, ResourceLookup.MessageTable.GetString(4416));
                }
                result = (string)ConcatenatePair(result, GetEncodedValue());
            }
            if (t)
            {
                if (GetStringLength(result) > 0)
                {
                    result = (string)ConcatenatePair(result, ResourceLookup.MessageTable.GetString(4422));
                }
                result = (string)ConcatenatePair(result, GetDecodedValue());
            }
            return result;
        }

        /// <summary>
        /// Every flag adds the same number of parts whether it is set or not, so the layout stays
        /// fixed for any flag combination. With all four flags set, ten digest bytes are formatted:
        /// two for each value plus two from the final hash. With e clear, the first part is a fixed
        /// table string and the rest is eight bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ComputeMd5Hex(bool e, bool o, bool r, bool t)
        {
            string result = "";
            // This call is kept before the provider is constructed.
            SetMachineKeyStore(true);
            // One instance is reused for every ComputeHash call below. An MD5 digest is 16 bytes,
            // so every index used here (0 to 15) is in range.
            MD5 md5 = new MD5CryptoServiceProvider();

            if (e)
            {
                // Only bytes 3 and 11 of the digest reach the output. Values whose digests match
                // in those two bytes give the same part.
                byte[] sourceHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), GetSourceValue()));
                result = (string)ConcatenatePair(result, sourceHash[3].ToString(ResourceLookup.MessageTable.GetString(4428)));
                result = (string)ConcatenateTriple(result, sourceHash[11].ToString(ResourceLookup.MessageTable.GetString(4436)), ResourceLookup.MessageTable.GetString(4444));
            }
            else
            {
                // The result is replaced outright by a table string. The parts that follow and any
                // hash of the text so far start from it.
                result = ResourceLookup.MessageTable.GetString(4450);
            }

            if (o)
            {
                byte[] rawHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), GetRawValue()));
                result = (string)ConcatenatePair(result, rawHash[3].ToString(ResourceLookup.MessageTable.GetString(4464)));
                result = (string)ConcatenateTriple(result, rawHash[11].ToString(ResourceLookup.MessageTable.GetString(4472)), ResourceLookup.MessageTable.GetString(4480));
            }
            else
            {
                // When o is clear, this hashes the text built so far instead of a machine value.
                // The part is still filled, and it depends on every earlier part. Bytes 15 and 7
                // are used, not 3 and 11, so it is formed differently from a present value's part.
                byte[] currentHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), result));
                result = (string)ConcatenatePair(result, currentHash[15].ToString(ResourceLookup.MessageTable.GetString(4486)));
                result = (string)ConcatenateTriple(result, currentHash[7].ToString(ResourceLookup.MessageTable.GetString(4494)), ResourceLookup.MessageTable.GetString(4502));
            }

            if (r)
            {
                byte[] encodedHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), GetEncodedValue()));
                result = (string)ConcatenatePair(result, encodedHash[3].ToString(ResourceLookup.MessageTable.GetString(4508)));
                result = (string)ConcatenateTriple(result, encodedHash[11].ToString(ResourceLookup.MessageTable.GetString(4516)), ResourceLookup.MessageTable.GetString(4524));
            }
            else
            {
                byte[] currentHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), result));
                result = (string)ConcatenatePair(result, currentHash[2].ToString(ResourceLookup.MessageTable.GetString(4530)));
                result = (string)ConcatenateTriple(result, currentHash[14].ToString(ResourceLookup.MessageTable.GetString(4538)), ResourceLookup.MessageTable.GetString(4546));
            }

            if (t)
            {
                byte[] configHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), GetConfigValue()));
                result = (string)ConcatenatePair(result, configHash[3].ToString(ResourceLookup.MessageTable.GetString(4552)));
                result = (string)ConcatenateTriple(result, configHash[11].ToString(ResourceLookup.MessageTable.GetString(4560)), ResourceLookup.MessageTable.GetString(4568));
            }
            else
            {
                byte[] currentHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), result));
                result = (string)ConcatenatePair(result, currentHash[1].ToString(ResourceLookup.MessageTable.GetString(4574)));
                result = (string)ConcatenateTriple(result, currentHash[9].ToString(ResourceLookup.MessageTable.GetString(4582)), ResourceLookup.MessageTable.GetString(4590));
            }

            // This hash covers the whole string, including any parts derived from it, so any
            // change to an earlier part changes the last two bytes. These two are appended with no
            // trailing table string.
            byte[] finalHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), result));
            result = (string)ConcatenatePair(result, finalHash[1].ToString(ResourceLookup.MessageTable.GetString(4596)));
            result = (string)ConcatenatePair(result, finalHash[9].ToString(ResourceLookup.MessageTable.GetString(4604)));
            return result;
        }

        /// <summary>
        /// Follows ComputeMd5Hex step for step, but uses GetSecretValue for t and other table
        /// entries. Its output cannot be compared with ComputeMd5Hex output.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ComputeMd5HexAlternate(bool e, bool o, bool r, bool t)
        {
            string result = "";
            SetMachineKeyStore(true);
            MD5 md5 = new MD5CryptoServiceProvider();

            if (e)
            {
                byte[] sourceHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), GetSourceValue()));
                result = (string)ConcatenatePair(result, sourceHash[3].ToString(ResourceLookup.MessageTable.GetString(4612)));
                result = (string)ConcatenateTriple(result, sourceHash[11].ToString(ResourceLookup.MessageTable.GetString(4620)), ResourceLookup.MessageTable.GetString(4628));
            }
            else
            {
                result = ResourceLookup.MessageTable.GetString(4634);
            }

            if (o)
            {
                byte[] rawHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), GetRawValue()));
                result = (string)ConcatenatePair(result, rawHash[3].ToString(ResourceLookup.MessageTable.GetString(4648)));
                result = (string)ConcatenateTriple(result, rawHash[11].ToString(ResourceLookup.MessageTable.GetString(4656)), ResourceLookup.MessageTable.GetString(4664));
            }
            else
            {
                byte[] currentHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), result));
                result = (string)ConcatenatePair(result, currentHash[15].ToString(ResourceLookup.MessageTable.GetString(4670)));
                result = (string)ConcatenateTriple(result, currentHash[7].ToString(ResourceLookup.MessageTable.GetString(4678)), ResourceLookup.MessageTable.GetString(4686));
            }

            if (r)
            {
                byte[] encodedHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), GetEncodedValue()));
                result = (string)ConcatenatePair(result, encodedHash[3].ToString(ResourceLookup.MessageTable.GetString(4692)));
                result = (string)ConcatenateTriple(result, encodedHash[11].ToString(ResourceLookup.MessageTable.GetString(4700)), ResourceLookup.MessageTable.GetString(4708));
            }
            else
            {
                byte[] currentHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), result));
                result = (string)ConcatenatePair(result, currentHash[2].ToString(ResourceLookup.MessageTable.GetString(4714)));
                result = (string)ConcatenateTriple(result, currentHash[14].ToString(ResourceLookup.MessageTable.GetString(4722)), ResourceLookup.MessageTable.GetString(4730));
            }

            if (t)
            {
                byte[] secretHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), GetSecretValue()));
                result = (string)ConcatenatePair(result, secretHash[3].ToString(ResourceLookup.MessageTable.GetString(4736)));
                result = (string)ConcatenateTriple(result, secretHash[11].ToString(ResourceLookup.MessageTable.GetString(4744)), ResourceLookup.MessageTable.GetString(4752));
            }
            else
            {
                byte[] currentHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), result));
                result = (string)ConcatenatePair(result, currentHash[1].ToString(ResourceLookup.MessageTable.GetString(4758)));
                result = (string)ConcatenateTriple(result, currentHash[9].ToString(ResourceLookup.MessageTable.GetString(4766)), ResourceLookup.MessageTable.GetString(4774));
            }

            byte[] finalHash = (byte[])ComputeHashOf(md5, EncodeToBytes(GetUnicodeEncoding(), result));
            result = (string)ConcatenatePair(result, finalHash[1].ToString(ResourceLookup.MessageTable.GetString(4780)));
            result = (string)ConcatenatePair(result, finalHash[9].ToString(ResourceLookup.MessageTable.GetString(4788)));
            return result;
        }
    }
}
