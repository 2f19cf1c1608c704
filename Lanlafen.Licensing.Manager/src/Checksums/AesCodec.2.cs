/*
 * Builds strings from up to four values, each picked by a boolean flag and fetched through its own
 * parameterless helper. The two Compose methods join the chosen values with separators read from
 * StringLookup.LiteralTable. The two Compute methods pass each chosen value through one MD5
 * instance and keep two formatted bytes of each digest. In the Compute methods a cleared second,
 * third or fourth flag does not skip its step: the text built so far is hashed instead, so every
 * later piece and the closing digest depend on all earlier steps and on their order. Label and
 * Suffix, like Primary and Secondary, differ only in the fourth value's helper and the table
 * indices used.
 */
namespace Checksums
{
    internal sealed partial class AesCodec
    {

        /// <summary>
        /// Appends the values for the set flags in fixed order, first to fourth. Separators 5700,
        /// 5706 and 5712 go before the second, third and fourth values only when
        /// tqnB6IXG5pXHVEHuWNC returns more than zero for the text so far. With all flags false the
        /// empty starting string is returned as is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal string ComposeFlagLabel(bool useFirst, bool useSecond, bool useThird, bool useFourth)
        {
            string text = "";

            if (useFirst)
            {
                // The first value replaces the empty start instead of being appended, so it needs
                // no separator check.
                text = tT5C0m5DZWRZfklqiHY();
            }
            if (useSecond)
            {
                // For flags (false, true, true, false) this check runs on the still-empty start,
                // and again on the second value before the third value is appended.
                if (tqnB6IXG5pXHVEHuWNC(text) > 0)
                {
                    text = jT4wltXJaQM2J0ZHqqk(text, StringLookup.LiteralTable.GetString(5700));
                }
                text = jT4wltXJaQM2J0ZHqqk(text, MLFVin5XEsdyi6TZqab());
            }
            if (useThird)
            {
                if (tqnB6IXG5pXHVEHuWNC(text) > 0)
                {
                    text = jT4wltXJaQM2J0ZHqqk(text, StringLookup.LiteralTable.GetString(5706));
                }
                text = jT4wltXJaQM2J0ZHqqk(text, x2p9Gl552OWEubpFOAk());
            }
            if (useFourth)
            {
                if (tqnB6IXG5pXHVEHuWNC(text) > 0)
                {
                    text = jT4wltXJaQM2J0ZHqqk(text, StringLookup.LiteralTable.GetString(5712));
                }
                text = jT4wltXJaQM2J0ZHqqk(text, gAJ2qn5kjnNQ6x00ly8());
            }
            return text;
        }

        /// <summary>
        /// Same flow as ComposeFlagLabel, but with separators 5718, 5724 and 5730 and with
        /// K08NoQ5eXAuoP1vN2Mv supplying the fourth value. The two methods therefore give different
        /// strings for the same flags, so a change to the step order in one is not mirrored in the
        /// other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal string ComposeFlagSuffix(bool useFirst, bool useSecond, bool useThird, bool useFourth)
        {
            string text = "";

            if (useFirst)
            {
                text = tT5C0m5DZWRZfklqiHY();
            }
            if (useSecond)
            {
                if (tqnB6IXG5pXHVEHuWNC(text) > 0)
                {
                    text = jT4wltXJaQM2J0ZHqqk(text, StringLookup.LiteralTable.GetString(5718));
                }
                text = jT4wltXJaQM2J0ZHqqk(text, MLFVin5XEsdyi6TZqab());
            }
            if (useThird)
            {
                if (tqnB6IXG5pXHVEHuWNC(text) > 0)
                {
                    text = jT4wltXJaQM2J0ZHqqk(text, StringLookup.LiteralTable.GetString(5724));
                }
                text = jT4wltXJaQM2J0ZHqqk(text, x2p9Gl552OWEubpFOAk());
            }
            if (useFourth)
            {
                if (tqnB6IXG5pXHVEHuWNC(text) > 0)
                {
                    text = jT4wltXJaQM2J0ZHqqk(text, StringLookup.LiteralTable.GetString(5730));
                }
                text = jT4wltXJaQM2J0ZHqqk(text, K08NoQ5eXAuoP1vN2Mv());
            }
            return text;
        }

        /// <summary>
        /// Result is two formatted bytes per step for four steps, then two from a closing digest
        /// over everything built so far. A set flag hashes its own value. A cleared later flag
        /// hashes the accumulated text instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal string ComputeMd5HexPrimary(bool useFirst, bool useSecond, bool useThird, bool useFourth)
        {
            string text = "";

            System.Security.Cryptography.MD5 md5 = default(System.Security.Cryptography.MD5);

            byte[] firstHash = default(byte[]), secondHash = default(byte[]), secondFallbackHash = default(byte[]), thirdHash = default(byte[]), thirdFallbackHash = default(byte[]), fourthHash = default(byte[]), fourthFallbackHash = default(byte[]), finalHash = default(byte[]);

            Ntnjuh5gnpYYhH1XQLe(true);
            // The one instance is reused for every digest in this call, up to five of them.
            md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

            if (useFirst)
            {
                // The digest input comes from sqcA59XYQf17dZSBPID applied to oBjab0XAe9QqfRoNvwn()
                // and the value. Byte 3 is formatted and appended by jT4wltXJaQM2J0ZHqqk. Byte 11
                // is formatted and combined by UqZAAQ5dj5XJE0fuPcl with a third table string.
                firstHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), tT5C0m5DZWRZfklqiHY()));
                text = jT4wltXJaQM2J0ZHqqk(text, firstHash[3].ToString(StringLookup.LiteralTable.GetString(5736)));
                text = UqZAAQ5dj5XJE0fuPcl(text, firstHash[11].ToString(StringLookup.LiteralTable.GetString(5744)), StringLookup.LiteralTable.GetString(5752));
            }
            else
            {
                // With the first flag cleared, text starts from a fixed literal, and the following
                // fallback steps hash that literal.
                text = StringLookup.LiteralTable.GetString(5758);
            }

            if (useSecond)
            {
                secondHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), MLFVin5XEsdyi6TZqab()));
                text = jT4wltXJaQM2J0ZHqqk(text, secondHash[3].ToString(StringLookup.LiteralTable.GetString(5772)));
                text = UqZAAQ5dj5XJE0fuPcl(text, secondHash[11].ToString(StringLookup.LiteralTable.GetString(5780)), StringLookup.LiteralTable.GetString(5788));
            }
            else
            {
                // Fallback hashes the accumulated text rather than a value and takes bytes 15 and
                // 7. For flags (true, false, false, false), this digest covers the pieces from the
                // first value's hash, and each later fallback covers those pieces plus its
                // predecessors.
                secondFallbackHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), text));
                text = jT4wltXJaQM2J0ZHqqk(text, secondFallbackHash[15].ToString(StringLookup.LiteralTable.GetString(5794)));
                text = UqZAAQ5dj5XJE0fuPcl(text, secondFallbackHash[7].ToString(StringLookup.LiteralTable.GetString(5802)), StringLookup.LiteralTable.GetString(5810));
            }

            if (useThird)
            {
                thirdHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), x2p9Gl552OWEubpFOAk()));
                text = jT4wltXJaQM2J0ZHqqk(text, thirdHash[3].ToString(StringLookup.LiteralTable.GetString(5816)));
                text = UqZAAQ5dj5XJE0fuPcl(text, thirdHash[11].ToString(StringLookup.LiteralTable.GetString(5824)), StringLookup.LiteralTable.GetString(5832));
            }
            else
            {
                // Third fallback takes bytes 2 and 14, a different pair from the second step, over
                // the longer text.
                thirdFallbackHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), text));
                text = jT4wltXJaQM2J0ZHqqk(text, thirdFallbackHash[2].ToString(StringLookup.LiteralTable.GetString(5838)));
                text = UqZAAQ5dj5XJE0fuPcl(text, thirdFallbackHash[14].ToString(StringLookup.LiteralTable.GetString(5846)), StringLookup.LiteralTable.GetString(5854));
            }

            if (useFourth)
            {
                fourthHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), IcXo7k52lJ1hcI90buq()));
                text = jT4wltXJaQM2J0ZHqqk(text, fourthHash[3].ToString(StringLookup.LiteralTable.GetString(5860)));
                text = UqZAAQ5dj5XJE0fuPcl(text, fourthHash[11].ToString(StringLookup.LiteralTable.GetString(5868)), StringLookup.LiteralTable.GetString(5876));
            }
            else
            {
                // Fourth fallback takes bytes 1 and 9.
                fourthFallbackHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), text));
                text = jT4wltXJaQM2J0ZHqqk(text, fourthFallbackHash[1].ToString(StringLookup.LiteralTable.GetString(5882)));
                text = UqZAAQ5dj5XJE0fuPcl(text, fourthFallbackHash[9].ToString(StringLookup.LiteralTable.GetString(5890)), StringLookup.LiteralTable.GetString(5898));
            }

            // Closing digest covers the whole text built by the four steps. Bytes 1 and 9 are both
            // appended with jT4wltXJaQM2J0ZHqqk, with no three-argument call. Every index used in
            // this method lies within the 16 bytes of an MD5 digest.
            finalHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), text));
            text = jT4wltXJaQM2J0ZHqqk(text, finalHash[1].ToString(StringLookup.LiteralTable.GetString(5904)));
            text = jT4wltXJaQM2J0ZHqqk(text, finalHash[9].ToString(StringLookup.LiteralTable.GetString(5912)));
            return text;
        }

        /// <summary>
        /// Same steps, byte positions and chaining as ComputeMd5HexPrimary, with table entries from
        /// 5920 upward. A matching change in both methods keeps their structure in line, but their
        /// outputs differ by design of their inputs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal string ComputeMd5HexSecondary(bool useFirst, bool useSecond, bool useThird, bool useFourth)
        {
            string text = "";

            System.Security.Cryptography.MD5 md5 = default(System.Security.Cryptography.MD5);

            byte[] firstHash = default(byte[]), secondHash = default(byte[]), secondFallbackHash = default(byte[]), thirdHash = default(byte[]), thirdFallbackHash = default(byte[]), fourthHash = default(byte[]), fourthFallbackHash = default(byte[]), finalHash = default(byte[]);

            Ntnjuh5gnpYYhH1XQLe(true);
            md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

            if (useFirst)
            {
                firstHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), tT5C0m5DZWRZfklqiHY()));
                text = jT4wltXJaQM2J0ZHqqk(text, firstHash[3].ToString(StringLookup.LiteralTable.GetString(5920)));
                text = UqZAAQ5dj5XJE0fuPcl(text, firstHash[11].ToString(StringLookup.LiteralTable.GetString(5928)), StringLookup.LiteralTable.GetString(5936));
            }
            else
            {
                // Fixed literal start when the first flag is cleared, read from a different index
                // than in the primary method.
                text = StringLookup.LiteralTable.GetString(5942);
            }

            if (useSecond)
            {
                secondHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), MLFVin5XEsdyi6TZqab()));
                text = jT4wltXJaQM2J0ZHqqk(text, secondHash[3].ToString(StringLookup.LiteralTable.GetString(5956)));
                text = UqZAAQ5dj5XJE0fuPcl(text, secondHash[11].ToString(StringLookup.LiteralTable.GetString(5964)), StringLookup.LiteralTable.GetString(5972));
            }
            else
            {
                // The text being hashed here already differs from the primary method's, because of
                // the different table strings used in the first step.
                secondFallbackHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), text));
                text = jT4wltXJaQM2J0ZHqqk(text, secondFallbackHash[15].ToString(StringLookup.LiteralTable.GetString(5978)));
                text = UqZAAQ5dj5XJE0fuPcl(text, secondFallbackHash[7].ToString(StringLookup.LiteralTable.GetString(5986)), StringLookup.LiteralTable.GetString(5994));
            }

            if (useThird)
            {
                thirdHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), x2p9Gl552OWEubpFOAk()));
                text = jT4wltXJaQM2J0ZHqqk(text, thirdHash[3].ToString(StringLookup.LiteralTable.GetString(6000)));
                text = UqZAAQ5dj5XJE0fuPcl(text, thirdHash[11].ToString(StringLookup.LiteralTable.GetString(6008)), StringLookup.LiteralTable.GetString(6016));
            }
            else
            {
                thirdFallbackHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), text));
                text = jT4wltXJaQM2J0ZHqqk(text, thirdFallbackHash[2].ToString(StringLookup.LiteralTable.GetString(6022)));
                text = UqZAAQ5dj5XJE0fuPcl(text, thirdFallbackHash[14].ToString(StringLookup.LiteralTable.GetString(6030)), StringLookup.LiteralTable.GetString(6038));
            }

            if (useFourth)
            {
                // Only this value source differs from the primary method: BoaB3D56XY57qFVbEnv in
                // place of IcXo7k52lJ1hcI90buq.
                fourthHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), BoaB3D56XY57qFVbEnv()));
                text = jT4wltXJaQM2J0ZHqqk(text, fourthHash[3].ToString(StringLookup.LiteralTable.GetString(6044)));
                text = UqZAAQ5dj5XJE0fuPcl(text, fourthHash[11].ToString(StringLookup.LiteralTable.GetString(6052)), StringLookup.LiteralTable.GetString(6060));
            }
            else
            {
                fourthFallbackHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), text));
                text = jT4wltXJaQM2J0ZHqqk(text, fourthFallbackHash[1].ToString(StringLookup.LiteralTable.GetString(6066)));
                text = UqZAAQ5dj5XJE0fuPcl(text, fourthFallbackHash[9].ToString(StringLookup.LiteralTable.GetString(6074)), StringLookup.LiteralTable.GetString(6082));
            }

            // Closing digest over the full text, appending bytes 1 and 9, as in the primary
            // method.
            finalHash = GDRjK8XSatx2GgAVjJR(md5, sqcA59XYQf17dZSBPID(oBjab0XAe9QqfRoNvwn(), text));
            text = jT4wltXJaQM2J0ZHqqk(text, finalHash[1].ToString(StringLookup.LiteralTable.GetString(6088)));
            text = jT4wltXJaQM2J0ZHqqk(text, finalHash[9].ToString(StringLookup.LiteralTable.GetString(6096)));
            return text;
        }
    }
}
