/*
 * Fills a PackagerState from license settings, and loads those settings from a byte array.
 * LoadLicense pulls one section out of the given PackageSettings and copies each of its entries
 * into a property. Almost every entry has its own try block, so one missing or malformed entry
 * only resets that property to its default and the rest still load. Pack turns raw bytes into a
 * PackageSettings through an AesCodec and hands the result to ApplyLicense.
 */
namespace Checksums {

    internal sealed partial class AesCodec
    {
        internal sealed partial class PackagerState
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void LoadLicense(AesCodec.PackageSettings package)
            {
                // Every entry below is looked up in this one section, so all the properties come
                // from the same section object.
                AesCodec.ErrorReport section = (AesCodec.ErrorReport)BxD0NpHCH8hnqpbrV2c(vclgO0H2xkx5BTiRQSO(package), StringLookup.LiteralTable.GetString(30916));

                try
                {
                    // Flags is assigned only when the entry is present and its length check gives
                    // a value above zero. If the entry is absent or empty, Flags keeps whatever
                    // value it already had. Only an exception forces it to false.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(30952)) != null
                        && iQ64pbHwjpSu6Kej5sE(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(30994))) > 0)
                    {
                        Flags = mbIh6aHR93B55SBG2MW(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31036)));
                    }
                }
                catch
                {
                    Flags = false;
                }

                try
                {
                    // The year, month and day come from one value, read with the offset and length
                    // pairs (0,4), (4,2) and (6,2). This uses the first eight positions in that
                    // order.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31078)) != null)
                    {
                        string year = (string)kWeKsfHBtlXeDt6Sv57(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31138)), 0, 4);
                        string month = (string)kWeKsfHBtlXeDt6Sv57(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31198)), 4, 2);
                        string day = (string)kWeKsfHBtlXeDt6Sv57(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31258)), 6, 2);
                        // System.DateTime throws when a month or day is out of range. The empty
                        // catch then leaves IssuedDate at its earlier value instead of setting a
                        // default.
                        IssuedDate = new System.DateTime(mQvlAPHFSIj6ex73WaB(year), mQvlAPHFSIj6ex73WaB(month), mQvlAPHFSIj6ex73WaB(day));
                    }
                }
                catch
                {
                }

                // This call is not inside a try block. If it throws, LoadLicense stops here and
                // none of the properties after it are loaded.
                JAveqTH4bli5cxmarkE(Handle, zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31318)));

                try
                {
                    // When the entry is absent or cannot be read, IsOffline defaults to false.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31340)) == null)
                        IsOffline = false;
                    else
                        IsOffline = mbIh6aHR93B55SBG2MW(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31390)));
                }
                catch
                {
                    IsOffline = false;
                }

                try
                {
                    // When the entry is absent or cannot be read, IsEnabled2 defaults to false.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31440)) == null)
                        IsEnabled2 = false;
                    else
                        IsEnabled2 = mbIh6aHR93B55SBG2MW(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31478)));
                }
                catch
                {
                    IsEnabled2 = false;
                }

                try
                {
                    // This default is true, unlike most of the flags above. If the entry is absent
                    // or fails, j8v2jsparG is set to true.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31516)) == null)
                        j8v2jsparG = true;
                    else
                        j8v2jsparG = mbIh6aHR93B55SBG2MW(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31554)));
                }
                catch
                {
                    j8v2jsparG = true;
                }

                try
                {
                    // IsHighlighted also defaults to true when the entry is absent or fails.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31592)) == null)
                        IsHighlighted = true;
                    else
                        IsHighlighted = mbIh6aHR93B55SBG2MW(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31634)));
                }
                catch
                {
                    IsHighlighted = true;
                }

                try
                {
                    // Lat2rREO4Q defaults to true when the entry is absent or fails.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31676)) == null)
                        Lat2rREO4Q = true;
                    else
                        Lat2rREO4Q = mbIh6aHR93B55SBG2MW(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31714)));
                }
                catch
                {
                    Lat2rREO4Q = true;
                }

                try
                {
                    // When the entry is absent or cannot be read, IsPerpetual defaults to false.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31752)) == null)
                        IsPerpetual = false;
                    else
                        IsPerpetual = mbIh6aHR93B55SBG2MW(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31806)));
                }
                catch
                {
                    IsPerpetual = false;
                }

                try
                {
                    // The entry is converted through the EvaluationType type handle and then cast
                    // to that enum. If it is absent or the conversion throws, EvaluationKind falls
                    // back to Trial_Days.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31860)) == null)
                        EvaluationKind = License.EvaluationType.Trial_Days;
                    else
                        EvaluationKind = (License.EvaluationType)gvc4rWHykAlECTDKZ1H(hQOIRyHrDFwwLvBBLYJ(typeof(License.EvaluationType).TypeHandle), zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31910)));
                }
                catch
                {
                    EvaluationKind = License.EvaluationType.Trial_Days;
                }

                try
                {
                    // Quota falls back to 1 when the entry is absent or cannot be converted to a
                    // number.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(31960)) == null)
                        Quota = 1;
                    else
                        Quota = mQvlAPHFSIj6ex73WaB(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32010)));
                }
                catch
                {
                    Quota = 1;
                }

                try
                {
                    // When the entry is absent or cannot be read, IsTrial defaults to false.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32060)) == null)
                        IsTrial = false;
                    else
                        IsTrial = mbIh6aHR93B55SBG2MW(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32122)));
                }
                catch
                {
                    IsTrial = false;
                }

                try
                {
                    // IsExpired defaults to true when the entry is absent or fails. The Payload
                    // choice just below depends on it, so it must be set first.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32184)) == null)
                        IsExpired = true;
                    else
                        IsExpired = mbIh6aHR93B55SBG2MW(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32256)));
                }
                catch
                {
                    IsExpired = true;
                }

                // An expired package takes its Payload from a new ResourceHandle's GetKeyBytes,
                // and its own entry is never read. This step has no try block, so an exception in
                // either branch ends LoadLicense.
                if (IsExpired)
                    Payload = new AesCodec.ResourceHandle().GetKeyBytes();
                else
                    Payload = VPMZoUH9VZQmHbiLj9r(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32328)));

                try
                {
                    // When the entry is absent or cannot be read, HasLicense defaults to false.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32376)) == null)
                        HasLicense = false;
                    else
                        HasLicense = mbIh6aHR93B55SBG2MW(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32456)));
                }
                catch
                {
                    HasLicense = false;
                }

                try
                {
                    // Depth falls back to 1 when the entry is absent or fails.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32536)) == null)
                        Depth = 1;
                    else
                        Depth = mQvlAPHFSIj6ex73WaB(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32584)));
                }
                catch
                {
                    Depth = 1;
                }

                try
                {
                    // Level falls back to 5 when the entry is absent or fails.
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32632)) == null)
                        Level = 5;
                    else
                        Level = mQvlAPHFSIj6ex73WaB(zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32690)));
                }
                catch
                {
                    Level = 5;
                }

                try
                {
                    // There is no null check here, so a missing entry passes its lookup result
                    // straight through. Only an exception sets Owner to an empty string.
                    Owner = zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32748));
                }
                catch
                {
                    Owner = "";
                }

                try
                {
                    // Context is cleared before parsing, so it stays null when the entry is
                    // missing or any later step throws.
                    Context = null;
                    if (zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32792)) != null)
                    {
                        string encodedContext = (string)zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32832));
                        // Each byte is encoded as three characters, so the byte count is the text
                        // length divided by three. Integer division drops a partial group: 10
                        // characters give 3 bytes and the last character is ignored.
                        byte[] contextBytes = new byte[iQ64pbHwjpSu6Kej5sE(encodedContext) / 3];
                        for (int index = 0; index < contextBytes.Length; index++)
                        {
                            // Byte i comes from the three characters that start at i*3. For index
                            // 2 that is offset 6, length 3.
                            string triplet = (string)kWeKsfHBtlXeDt6Sv57(encodedContext, index * 3, 3);
                            contextBytes[index] = vMTp9MHqZx48beIg0aj(triplet);
                        }
                        // The bytes are written to the stream and the 0L call is made before
                        // PackageSettings is built from it. That way the nested settings are built
                        // from the filled stream.
                        System.IO.MemoryStream contextStream = new System.IO.MemoryStream();
                        LkHCR6HGURM1sIQmGd2(contextStream, contextBytes, 0, contextBytes.Length);
                        GTcOeeHoJ7U7G5jm8lR(contextStream, 0L);
                        Context = new AesCodec.PackageSettings((System.IO.Stream)contextStream);
                    }
                }
                catch
                {
                }

                try
                {
                    // Properties is passed to this call before any pair is added. If a later step
                    // throws, the pairs added up to that point stay in the collection.
                    daAigvHpNAYu7PKdIRg(Properties);
                    string propertyList = (string)zIHnIDHfsWxOPNwC514(section, StringLookup.LiteralTable.GetString(32872));
                    // The text is split on '|' into alternating key and value parts.
                    string[] propertyParts = (string[])vi29QSHinh97Yw34Q4c(propertyList, new char[] { '|' });
                    // Pair i uses parts 2i and 2i+1. With an odd count the last part has no
                    // partner and is skipped, so 5 parts give 2 pairs.
                    for (int pairIndex = 0; pairIndex < propertyParts.Length / 2; pairIndex++)
                    {
                        // The key and the value each go through two replacement calls before they
                        // are added. The two sides use different table entries.
                        A1ib7YH3VLX7XBrlZUF(Properties,
                            WBeyaSH5HuDrHxp3ULW(WBeyaSH5HuDrHxp3ULW(propertyParts[pairIndex * 2], StringLookup.LiteralTable.GetString(32930), StringLookup.LiteralTable.GetString(32946)), StringLookup.LiteralTable.GetString(32952), StringLookup.LiteralTable.GetString(32968)),
                            WBeyaSH5HuDrHxp3ULW(WBeyaSH5HuDrHxp3ULW(propertyParts[pairIndex * 2 + 1], StringLookup.LiteralTable.GetString(32974), StringLookup.LiteralTable.GetString(32990)), StringLookup.LiteralTable.GetString(32996), StringLookup.LiteralTable.GetString(33012)));
                    }
                }
                catch
                {
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Pack(byte[] data)
            {
                // The incoming bytes are copied into a fresh stream. That stream is passed to a
                // new AesCodec along with true, and the call returns a byte array.
                System.IO.MemoryStream input = new System.IO.MemoryStream();
                LkHCR6HGURM1sIQmGd2(input, data, 0, data.Length);
                AesCodec codec = new AesCodec();
                byte[] decoded = (byte[])cyqSlWHQ2arNMslONH1(codec, input, true);
                // The output stream's capacity is set to the length of the codec result. The
                // result is written between two 0L calls, so PackageSettings receives the stream
                // after the second one.
                System.IO.MemoryStream output = new System.IO.MemoryStream(decoded.Length);
                GTcOeeHoJ7U7G5jm8lR(output, 0L);
                LkHCR6HGURM1sIQmGd2(output, decoded, 0, decoded.Length);
                GTcOeeHoJ7U7G5jm8lR(output, 0L);
                AesCodec.PackageSettings settings = new AesCodec.PackageSettings((System.IO.Stream)output);
                // The output stream goes to this call only after PackageSettings has been
                // constructed from it. Any reading the constructor does must therefore finish
                // during construction.
                k1Nl53HmDN3056ay2q2(output);
                // The settings built here are handed to ApplyLicense.
                ApplyLicense(settings);
            }
        }
    }
}
