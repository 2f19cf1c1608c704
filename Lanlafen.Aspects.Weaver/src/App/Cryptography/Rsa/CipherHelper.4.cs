/*
 * Assembles text tokens from four boolean flags, using two recipes that appear in two variants
 * each. The first pair appends up to four default strings in fixed flag order, with a resource
 * string placed between neighbouring parts. The second pair grows a token step by step from MD5
 * hashes: a set flag hashes a fixed default string, and a clear flag hashes the token built so
 * far. Each step appends formatted bytes of that hash, and a final hash over the whole token
 * closes it. The Alt variants use different resource string IDs and a different source for the
 * fourth part, so the same flags give different output.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace App.Cryptography.Rsa
{
    internal sealed partial class CipherHelper
    {
        /// <summary>
        /// Joins the selected default strings in the order first, second, third, fourth. If every
        /// flag is false, the result is the initial empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildTokenFromFlags(bool useFirst, bool useSecond, bool useThird, bool useFourth)
        {
            // The token starts empty so the length checks below can tell whether any earlier part
            // was already added.
            string token = "";
            if (useFirst)
            {
                token = (string)GetDefaultIv();
            }
            if (useSecond)
            {
                // The resource string 3810 is prepended only when GetLength reports a non-zero
                // length. If only useThird is set, no earlier part exists, so the result begins
                // directly with GetDefaultResult's text.
                if (GetLength(token) > 0)
                {
                    token = (string)ConcatTwoStrings(token, ResourceStrings.Strings.GetString(3810));
                }
                token = (string)ConcatTwoStrings(token, GetDefaultSuffix());
            }
            if (useThird)
            {
                if (GetLength(token) > 0)
                {
                    token = (string)ConcatTwoStrings(token, ResourceStrings.Strings.GetString(3816));
                }
                token = (string)ConcatTwoStrings(token, GetDefaultResult());
            }
            if (useFourth)
            {
                if (GetLength(token) > 0)
                {
                    token = (string)ConcatTwoStrings(token, ResourceStrings.Strings.GetString(3822));
                }
                token = (string)ConcatTwoStrings(token, GetDefaultPrefix());
            }
            return token;
        }

        /// <summary>
        /// Same shape as BuildTokenFromFlags, but it uses resource IDs 3828–3840 and takes its
        /// fourth part from GetDefaultError instead of GetDefaultPrefix. Changing one method does
        /// not change the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildTokenFromFlagsAlt(bool useFirst, bool useSecond, bool useThird, bool useFourth)
        {
            string token = "";
            if (useFirst)
            {
                token = (string)GetDefaultIv();
            }
            if (useSecond)
            {
                if (GetLength(token) > 0)
                {
                    token = (string)ConcatTwoStrings(token, ResourceStrings.Strings.GetString(3828));
                }
                token = (string)ConcatTwoStrings(token, GetDefaultSuffix());
            }
            if (useThird)
            {
                if (GetLength(token) > 0)
                {
                    token = (string)ConcatTwoStrings(token, ResourceStrings.Strings.GetString(3834));
                }
                token = (string)ConcatTwoStrings(token, GetDefaultResult());
            }
            if (useFourth)
            {
                if (GetLength(token) > 0)
                {
                    token = (string)ConcatTwoStrings(token, ResourceStrings.Strings.GetString(3840));
                }
                token = (string)ConcatTwoStrings(token, GetDefaultError());
            }
            return token;
        }

        /// <summary>
        /// Each of the four steps appends two hash bytes, formatted with resource format strings,
        /// plus a trailing resource string. When a flag is set, the hash input is a fixed default
        /// string. When it is clear, the input is the token built so far, which makes later output
        /// depend on every earlier step, so the steps cannot be reordered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildHashedToken(bool useFirst, bool useSecond, bool useThird, bool useFourth)
        {
            string token = "";
            // This call is made before the MD5 object is created. All hashing below reuses that
            // single md5 instance.
            SetUseMachineKeyStore(true);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash;
            if (useFirst)
            {
                // Uses hash bytes 3 and 11. An MD5 digest is 16 bytes, so every index used in this
                // method (0–15) is in range.
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), GetDefaultIv()));
                token = (string)ConcatTwoStrings(token, hash[3].ToString(ResourceStrings.Strings.GetString(3846)));
                token = (string)ConcatThreeStrings(token, hash[11].ToString(ResourceStrings.Strings.GetString(3854)), ResourceStrings.Strings.GetString(3862));
            }
            else
            {
                // A clear first flag replaces the empty token with resource string 3868. If all
                // flags are false, every later step therefore hashes text that grows from this
                // string.
                token = ResourceStrings.Strings.GetString(3868);
            }
            if (useSecond)
            {
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), GetDefaultSuffix()));
                token = (string)ConcatTwoStrings(token, hash[3].ToString(ResourceStrings.Strings.GetString(3882)));
                token = (string)ConcatThreeStrings(token, hash[11].ToString(ResourceStrings.Strings.GetString(3890)), ResourceStrings.Strings.GetString(3898));
            }
            else
            {
                // With no default string for this step, the current token is hashed instead. Bytes
                // 15 and 7 are appended here rather than 3 and 11, so a clear flag is not confused
                // with a set one.
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), token));
                token = (string)ConcatTwoStrings(token, hash[15].ToString(ResourceStrings.Strings.GetString(3904)));
                token = (string)ConcatThreeStrings(token, hash[7].ToString(ResourceStrings.Strings.GetString(3912)), ResourceStrings.Strings.GetString(3920));
            }
            if (useThird)
            {
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), GetDefaultResult()));
                token = (string)ConcatTwoStrings(token, hash[3].ToString(ResourceStrings.Strings.GetString(3926)));
                token = (string)ConcatThreeStrings(token, hash[11].ToString(ResourceStrings.Strings.GetString(3934)), ResourceStrings.Strings.GetString(3942));
            }
            else
            {
                // Bytes 2 and 14 mark a clear third flag.
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), token));
                token = (string)ConcatTwoStrings(token, hash[2].ToString(ResourceStrings.Strings.GetString(3948)));
                token = (string)ConcatThreeStrings(token, hash[14].ToString(ResourceStrings.Strings.GetString(3956)), ResourceStrings.Strings.GetString(3964));
            }
            if (useFourth)
            {
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), GetDefaultLine()));
                token = (string)ConcatTwoStrings(token, hash[3].ToString(ResourceStrings.Strings.GetString(3970)));
                token = (string)ConcatThreeStrings(token, hash[11].ToString(ResourceStrings.Strings.GetString(3978)), ResourceStrings.Strings.GetString(3986));
            }
            else
            {
                // Bytes 1 and 9 mark a clear fourth flag.
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), token));
                token = (string)ConcatTwoStrings(token, hash[1].ToString(ResourceStrings.Strings.GetString(3992)));
                token = (string)ConcatThreeStrings(token, hash[9].ToString(ResourceStrings.Strings.GetString(4000)), ResourceStrings.Strings.GetString(4008));
            }
            // The last step always runs, whatever the flags. It hashes the complete token and
            // appends bytes 1 and 9 without a trailing resource string.
            hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), token));
            token = (string)ConcatTwoStrings(token, hash[1].ToString(ResourceStrings.Strings.GetString(4014)));
            token = (string)ConcatTwoStrings(token, hash[9].ToString(ResourceStrings.Strings.GetString(4022)));
            return token;
        }

        /// <summary>
        /// Mirrors BuildHashedToken step for step, but it uses resource IDs 4030–4206. When
        /// useFourth is set, it hashes GetDefaultTag instead of GetDefaultLine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildHashedTokenAlt(bool useFirst, bool useSecond, bool useThird, bool useFourth)
        {
            string token = "";
            SetUseMachineKeyStore(true);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash;
            if (useFirst)
            {
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), GetDefaultIv()));
                token = (string)ConcatTwoStrings(token, hash[3].ToString(ResourceStrings.Strings.GetString(4030)));
                token = (string)ConcatThreeStrings(token, hash[11].ToString(ResourceStrings.Strings.GetString(4038)), ResourceStrings.Strings.GetString(4046));
            }
            else
            {
                // When useFirst is false, the token starts from resource string 4052, not 3868.
                // All later chained hashes therefore differ from BuildHashedToken's even for
                // identical flags.
                token = ResourceStrings.Strings.GetString(4052);
            }
            if (useSecond)
            {
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), GetDefaultSuffix()));
                token = (string)ConcatTwoStrings(token, hash[3].ToString(ResourceStrings.Strings.GetString(4066)));
                token = (string)ConcatThreeStrings(token, hash[11].ToString(ResourceStrings.Strings.GetString(4074)), ResourceStrings.Strings.GetString(4082));
            }
            else
            {
                // Hashes the current token, as in the non-Alt method, and appends bytes 15 and 7.
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), token));
                token = (string)ConcatTwoStrings(token, hash[15].ToString(ResourceStrings.Strings.GetString(4088)));
                token = (string)ConcatThreeStrings(token, hash[7].ToString(ResourceStrings.Strings.GetString(4096)), ResourceStrings.Strings.GetString(4104));
            }
            if (useThird)
            {
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), GetDefaultResult()));
                token = (string)ConcatTwoStrings(token, hash[3].ToString(ResourceStrings.Strings.GetString(4110)));
                token = (string)ConcatThreeStrings(token, hash[11].ToString(ResourceStrings.Strings.GetString(4118)), ResourceStrings.Strings.GetString(4126));
            }
            else
            {
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), token));
                token = (string)ConcatTwoStrings(token, hash[2].ToString(ResourceStrings.Strings.GetString(4132)));
                token = (string)ConcatThreeStrings(token, hash[14].ToString(ResourceStrings.Strings.GetString(4140)), ResourceStrings.Strings.GetString(4148));
            }
            if (useFourth)
            {
                // This is the only hash source that differs from BuildHashedToken. The byte
                // positions 3 and 11 stay the same.
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), GetDefaultTag()));
                token = (string)ConcatTwoStrings(token, hash[3].ToString(ResourceStrings.Strings.GetString(4154)));
                token = (string)ConcatThreeStrings(token, hash[11].ToString(ResourceStrings.Strings.GetString(4162)), ResourceStrings.Strings.GetString(4170));
            }
            else
            {
                hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), token));
                token = (string)ConcatTwoStrings(token, hash[1].ToString(ResourceStrings.Strings.GetString(4176)));
                token = (string)ConcatThreeStrings(token, hash[9].ToString(ResourceStrings.Strings.GetString(4184)), ResourceStrings.Strings.GetString(4192));
            }
            // The final hash covers the whole token built above and appends bytes 1 and 9 with
            // resource formats 4198 and 4206.
            hash = (byte[])ComputeHashBytes(md5, GetEncodedBytes(GetUnicodeEncoding(), token));
            token = (string)ConcatTwoStrings(token, hash[1].ToString(ResourceStrings.Strings.GetString(4198)));
            token = (string)ConcatTwoStrings(token, hash[9].ToString(ResourceStrings.Strings.GetString(4206)));
            return token;
        }
    }
}
