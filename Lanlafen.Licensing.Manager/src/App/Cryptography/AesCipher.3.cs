/*
 * Builds strings from up to four optional source values. Two methods join the chosen values with
 * separators from the string table, and two derive a compact string from MD5 hashes of them. Both
 * digest methods follow the same layout. For each of four flags they either hash a source value
 * and take bytes 3 and 11, or rehash the string built so far and take a different byte pair. They
 * finish by hashing the whole result and appending bytes 1 and 9. Each call creates its own MD5
 * instance, and the methods share no fields shown here.
 */
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.ServiceModel;
using Native.Interop;

namespace App.Cryptography
{
    internal sealed partial class AesCipher
    {
        /// <summary>
        /// Joins the selected source values in flag order, starting from an empty string, so all
        /// flags false gives an empty string. A chosen first value becomes the start with no
        /// separator. Each later chosen value gets a table separator in front only when the check
        /// on the running string returns a value above zero.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string BuildPathPrefix(bool includeFirst, bool includeSecond, bool includeThird, bool includeFourth)
        {
            string str = "";
            if (includeFirst)
            {
                // Assigns directly, since nothing has been built yet at this point.
                str = (string)JP1LXH6yvvuD7KkWCIZ();
            }
            if (includeSecond)
            {
                if (o16kwrY4jOY5mmd5ALR(str) > 0)
                {
                    // Each position reads its own separator entry (0x166C, 0x1672, 0x1678), so the
                    // three separators can differ.
                    str = (string)HWdC28YcFGOEWKRb8gJ(str, IntegrityGuard.DecodeStringTable(0x166C));
                }
                str = (string)HWdC28YcFGOEWKRb8gJ(str, UrjgFU6aAAhQh7yR0ek());
            }
            if (includeThird)
            {
                if (o16kwrY4jOY5mmd5ALR(str) > 0)
                {
                    str = (string)HWdC28YcFGOEWKRb8gJ(str, IntegrityGuard.DecodeStringTable(0x1672));
                }
                str = (string)HWdC28YcFGOEWKRb8gJ(str, sGe8mE6e4DLo0ANBDns());
            }
            if (includeFourth)
            {
                if (o16kwrY4jOY5mmd5ALR(str) > 0)
                {
                    str = (string)HWdC28YcFGOEWKRb8gJ(str, IntegrityGuard.DecodeStringTable(0x1678));
                }
                // The fourth piece comes from a different call than BuildPathSuffix uses. Apart
                // from that and the separator offsets, the two methods match step for step.
                str = (string)HWdC28YcFGOEWKRb8gJ(str, vwXpm76kPAUgxSfFmHg());
            }
            return str;
        }

        /// <summary>
        /// Uses the same joining rules as BuildPathPrefix, with its own separator entries (0x167E
        /// to 0x168A) and its own source for the fourth value. Example: flags true, false, true,
        /// false give the first value, then the third value. The separator at 0x1684 is inserted
        /// between them only when the check on the running string is positive.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string BuildPathSuffix(bool includeFirst, bool includeSecond, bool includeThird, bool includeFourth)
        {
            string str = "";
            if (includeFirst)
            {
                str = (string)JP1LXH6yvvuD7KkWCIZ();
            }
            if (includeSecond)
            {
                if (o16kwrY4jOY5mmd5ALR(str) > 0)
                {
                    str = (string)HWdC28YcFGOEWKRb8gJ(str, IntegrityGuard.DecodeStringTable(0x167E));
                }
                str = (string)HWdC28YcFGOEWKRb8gJ(str, UrjgFU6aAAhQh7yR0ek());
            }
            if (includeThird)
            {
                if (o16kwrY4jOY5mmd5ALR(str) > 0)
                {
                    str = (string)HWdC28YcFGOEWKRb8gJ(str, IntegrityGuard.DecodeStringTable(0x1684));
                }
                str = (string)HWdC28YcFGOEWKRb8gJ(str, sGe8mE6e4DLo0ANBDns());
            }
            if (includeFourth)
            {
                if (o16kwrY4jOY5mmd5ALR(str) > 0)
                {
                    str = (string)HWdC28YcFGOEWKRb8gJ(str, IntegrityGuard.DecodeStringTable(0x168A));
                }
                str = (string)HWdC28YcFGOEWKRb8gJ(str, Okhxi26XPNFIVESFvXg());
            }
            return str;
        }

        /// <summary>
        /// Produces a chained digest string in which each of the four flags adds two formatted hash
        /// bytes. The bytes come from a hash of a chosen source value, or, when the flag is false,
        /// from a hash of the string built so far. Skipped positions rehash the running string and
        /// take different byte indices (15/7, 2/14, 1/9 instead of 3/11). So turning a flag off
        /// changes every later part, not just its own.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string BuildMd5Signature(bool includeFirst, bool includeSecond, bool includeThird, bool includeFourth)
        {
            string empty = "";
            // Runs on every call before the hash object is created, whatever the flags.
            o6Bg3L6Hskrs1XFyidh(true);
            // One instance per call, reused for all five hashes below.
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash;

            if (includeFirst)
            {
                // The hash input combines the value from lRsNheY8LHEkGwodtjL with the first source
                // value. The result is indexed up to 15, which fits MD5's 16-byte digest.
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), JP1LXH6yvvuD7KkWCIZ()));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[3].ToString(IntegrityGuard.DecodeStringTable(0x1690)));
                // The second byte is joined through a three-argument call that also takes a table
                // string, while the first byte uses the two-argument joining call.
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[11].ToString(IntegrityGuard.DecodeStringTable(0x1698)), IntegrityGuard.DecodeStringTable(0x16A0));
            }
            else
            {
                // A false first flag starts the string from a fixed table entry instead of hash
                // bytes, so the rehash branches below always have a defined input.
                empty = IntegrityGuard.DecodeStringTable(0x16A6);
            }

            if (includeSecond)
            {
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), UrjgFU6aAAhQh7yR0ek()));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[3].ToString(IntegrityGuard.DecodeStringTable(0x16B4)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[11].ToString(IntegrityGuard.DecodeStringTable(0x16BC)), IntegrityGuard.DecodeStringTable(0x16C4));
            }
            else
            {
                // Rehashes the text built so far rather than a source value, so this part depends
                // on everything before it.
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), empty));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[15].ToString(IntegrityGuard.DecodeStringTable(0x16CA)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[7].ToString(IntegrityGuard.DecodeStringTable(0x16D2)), IntegrityGuard.DecodeStringTable(0x16DA));
            }

            if (includeThird)
            {
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), sGe8mE6e4DLo0ANBDns()));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[3].ToString(IntegrityGuard.DecodeStringTable(0x16E0)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[11].ToString(IntegrityGuard.DecodeStringTable(0x16E8)), IntegrityGuard.DecodeStringTable(0x16F0));
            }
            else
            {
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), empty));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[2].ToString(IntegrityGuard.DecodeStringTable(0x16F6)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[14].ToString(IntegrityGuard.DecodeStringTable(0x16FE)), IntegrityGuard.DecodeStringTable(0x1706));
            }

            if (includeFourth)
            {
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), gre2Gd6gulNsdUrJegY()));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[3].ToString(IntegrityGuard.DecodeStringTable(0x170C)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[11].ToString(IntegrityGuard.DecodeStringTable(0x1714)), IntegrityGuard.DecodeStringTable(0x171C));
            }
            else
            {
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), empty));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[1].ToString(IntegrityGuard.DecodeStringTable(0x1722)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[9].ToString(IntegrityGuard.DecodeStringTable(0x172A)), IntegrityGuard.DecodeStringTable(0x1732));
            }

            // The closing hash always covers the full string, so the last two bytes depend on all
            // earlier parts. They are joined with the two-argument call only. Example: flags true,
            // false, true, false take bytes 3 and 11 of the first source hash and bytes 15 and 7
            // of a running-string hash. Next come bytes 3 and 11 of the third source hash, then
            // bytes 1 and 9 of another running-string hash. Bytes 1 and 9 of this final hash close
            // the string.
            hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), empty));
            empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[1].ToString(IntegrityGuard.DecodeStringTable(0x1738)));
            empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[9].ToString(IntegrityGuard.DecodeStringTable(0x1740)));
            return empty;
        }

        /// <summary>
        /// Follows BuildMd5Signature step for step, with its own table entries for formats and
        /// separators. It uses a different call for the fourth source value, so the two outputs can
        /// differ for the same flags.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string BuildMd5Token(bool includeFirst, bool includeSecond, bool includeThird, bool includeFourth)
        {
            string empty = "";
            o6Bg3L6Hskrs1XFyidh(true);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash;

            if (includeFirst)
            {
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), JP1LXH6yvvuD7KkWCIZ()));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[3].ToString(IntegrityGuard.DecodeStringTable(0x1748)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[11].ToString(IntegrityGuard.DecodeStringTable(0x1750)), IntegrityGuard.DecodeStringTable(0x1758));
            }
            else
            {
                // Fixed starting entry for a false first flag, separate from the one
                // BuildMd5Signature uses.
                empty = IntegrityGuard.DecodeStringTable(0x175E);
            }

            if (includeSecond)
            {
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), UrjgFU6aAAhQh7yR0ek()));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[3].ToString(IntegrityGuard.DecodeStringTable(0x176C)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[11].ToString(IntegrityGuard.DecodeStringTable(0x1774)), IntegrityGuard.DecodeStringTable(0x177C));
            }
            else
            {
                // As in the signature method, a skipped second value rehashes the running string
                // and takes bytes 15 and 7.
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), empty));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[15].ToString(IntegrityGuard.DecodeStringTable(0x1782)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[7].ToString(IntegrityGuard.DecodeStringTable(0x178A)), IntegrityGuard.DecodeStringTable(0x1792));
            }

            if (includeThird)
            {
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), sGe8mE6e4DLo0ANBDns()));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[3].ToString(IntegrityGuard.DecodeStringTable(0x1798)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[11].ToString(IntegrityGuard.DecodeStringTable(0x17A0)), IntegrityGuard.DecodeStringTable(0x17A8));
            }
            else
            {
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), empty));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[2].ToString(IntegrityGuard.DecodeStringTable(0x17AE)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[14].ToString(IntegrityGuard.DecodeStringTable(0x17B6)), IntegrityGuard.DecodeStringTable(0x17BE));
            }

            if (includeFourth)
            {
                // The fourth source call is the only input that differs from the signature method.
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), Ya5YJB65oEIsq7H7Bcd()));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[3].ToString(IntegrityGuard.DecodeStringTable(0x17C4)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[11].ToString(IntegrityGuard.DecodeStringTable(0x17CC)), IntegrityGuard.DecodeStringTable(0x17D4));
            }
            else
            {
                hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), empty));
                empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[1].ToString(IntegrityGuard.DecodeStringTable(0x17DA)));
                empty = (string)OQU66c69j9eKkTwJV1s(empty, hash[9].ToString(IntegrityGuard.DecodeStringTable(0x17E2)), IntegrityGuard.DecodeStringTable(0x17EA));
            }

            // Final pass over the whole token. Bytes 1 and 9 are appended without a trailing table
            // string.
            hash = (byte[])G6ZrNSYzv32biR7Qpkv(md5, rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), empty));
            empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[1].ToString(IntegrityGuard.DecodeStringTable(0x17F0)));
            empty = (string)HWdC28YcFGOEWKRb8gJ(empty, hash[9].ToString(IntegrityGuard.DecodeStringTable(0x17F8)));
            return empty;
        }
    }
}
