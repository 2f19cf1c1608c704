/*
 * Fills an ExportState's license properties from a ReportDocument. LoadRecord resolves an
 * ExportLogger from the document, then reads values by string-table keys through
 * TransformTextWith, parsing them as booleans, integers, an enum, a date, base64 bytes, a nested
 * document and a pipe-separated pair list. Most fields sit in their own try/catch, so a missing or
 * malformed value falls back to a fixed default and the remaining fields are still read. A field's
 * presence check and its read use different keys, and IsSupported must be settled before MachineId
 * is chosen.
 */
namespace App.Licensing {


    internal sealed partial class Crc32Support
    {
        internal sealed partial class ExportState
        {
            /// <summary>
            /// Returns nothing: every result is written to this instance's properties or added to
            /// AlgorithmHolder and Lookup, in the fixed order below.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void LoadRecord(Crc32Support.ReportDocument document)
            {
                // year, month and day only hold the slices of the expiry value while ExpiryDate is
                // built.
                string year = null;

                string month = null;

                string day = null;

                string encoded;

                byte[] bytes;

                string chunk;

                System.IO.MemoryStream stream;

                string pairsText;

                string[] pairs;

                // If the resolved object is not an ExportLogger, this cast throws outside any try,
                // so LoadRecord stops before any property is assigned.
                Crc32Support.ExportLogger logger = (Crc32Support.ExportLogger)ResolveNameFrom(FetchWriterValue(document), StringTable.Lookup.GetString(29066));

                try
                {
                    // IsNetworked is only assigned when both checks pass; if the value is absent
                    // or empty it keeps whatever it held before. Only an exception forces it to
                    // false.
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(29102)) != null)
                    {
                        if (GetTextLength(TransformTextWith(logger, StringTable.Lookup.GetString(29144))) > 0)
                        {
                            IsNetworked = ParseBool(TransformTextWith(logger, StringTable.Lookup.GetString(29186)));
                        }
                    }
                }
                catch
                {
                    IsNetworked = false;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(29228)) != null)
                    {
                        // The date is cut from fixed positions: characters 0–3, 4–5 and 6–7, so an
                        // eight-character yyyyMMdd value yields year, month and day. Each part
                        // comes from its own key. Short text, a non-number or an impossible day is
                        // swallowed by the empty catch, and ExpiryDate keeps its previous value.
                        year = (string)SliceTextRange(TransformTextWith(logger, StringTable.Lookup.GetString(29288)), 0, 4);
                        month = (string)SliceTextRange(TransformTextWith(logger, StringTable.Lookup.GetString(29348)), 4, 2);
                        day = (string)SliceTextRange(TransformTextWith(logger, StringTable.Lookup.GetString(29408)), 6, 2);
                        ExpiryDate = new System.DateTime(ParseInt(year), ParseInt(month), ParseInt(day));
                    }
                }
                catch
                {
                }
                // This call is not guarded, so an exception here ends LoadRecord and every later
                // field keeps its old value.
                AddNamedChild(AlgorithmHolder, TransformTextWith(logger, StringTable.Lookup.GetString(29468)));

                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(29490)) != null)
                    {
                        // From here on, each field is reset to a default when its key is absent or
                        // its value fails to parse; HasSupport falls back to false.
                        HasSupport = ParseBool(TransformTextWith(logger, StringTable.Lookup.GetString(29540)));
                    }
                    else
                    {
                        HasSupport = false;
                    }
                }
                catch
                {
                    HasSupport = false;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(29590)) != null)
                    {
                        IsActivated = ParseBool(TransformTextWith(logger, StringTable.Lookup.GetString(29628)));
                    }
                    else
                    {
                        IsActivated = false;
                    }
                }
                catch
                {
                    IsActivated = false;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(29666)) != null)
                    {
                        IsExpired = ParseBool(TransformTextWith(logger, StringTable.Lookup.GetString(29704)));
                    }
                    else
                    {
                        // IsExpired falls back to true rather than false, as IsRegistered,
                        // IsRestricted and IsSupported do below.
                        IsExpired = true;
                    }
                }
                catch
                {
                    IsExpired = true;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(29742)) != null)
                    {
                        IsRegistered = ParseBool(TransformTextWith(logger, StringTable.Lookup.GetString(29784)));
                    }
                    else
                    {
                        IsRegistered = true;
                    }
                }
                catch
                {
                    IsRegistered = true;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(29826)) != null)
                    {
                        IsRestricted = ParseBool(TransformTextWith(logger, StringTable.Lookup.GetString(29864)));
                    }
                    else
                    {
                        IsRestricted = true;
                    }
                }
                catch
                {
                    IsRestricted = true;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(29902)) != null)
                    {
                        IsPerpetual = ParseBool(TransformTextWith(logger, StringTable.Lookup.GetString(29956)));
                    }
                    else
                    {
                        IsPerpetual = false;
                    }
                }
                catch
                {
                    IsPerpetual = false;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(30010)) != null)
                    {
                        // The text is parsed as a name or value of License.EvaluationType; any
                        // failure or absence gives Trial_Days.
                        EvaluationKind = (License.EvaluationType)ParseEnumValue(GetTypeFromHandle(typeof(License.EvaluationType).TypeHandle), TransformTextWith(logger, StringTable.Lookup.GetString(30060)));
                    }
                    else
                    {
                        EvaluationKind = License.EvaluationType.Trial_Days;
                    }
                }
                catch
                {
                    EvaluationKind = License.EvaluationType.Trial_Days;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(30110)) != null)
                    {
                        // LicenseCount falls back to 1 when absent or not an integer.
                        LicenseCount = ParseInt(TransformTextWith(logger, StringTable.Lookup.GetString(30160)));
                    }
                    else
                    {
                        LicenseCount = 1;
                    }
                }
                catch
                {
                    LicenseCount = 1;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(30210)) != null)
                    {
                        IsOffline = ParseBool(TransformTextWith(logger, StringTable.Lookup.GetString(30272)));
                    }
                    else
                    {
                        IsOffline = false;
                    }
                }
                catch
                {
                    IsOffline = false;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(30334)) != null)
                    {
                        IsSupported = ParseBool(TransformTextWith(logger, StringTable.Lookup.GetString(30406)));
                    }
                    else
                    {
                        IsSupported = true;
                    }
                }
                catch
                {
                    IsSupported = true;
                }
                // Because IsSupported falls back to true, a missing value takes this branch and
                // uses a new AlgorithmHolder's KeyBytes. Otherwise MachineId is decoded from
                // stored base64 text. Neither branch is guarded, so a decode failure ends
                // LoadRecord and leaves the later fields untouched.
                if (IsSupported)
                {
                    MachineId = new Crc32Support.AlgorithmHolder().get_KeyBytes();
                }
                else
                {
                    MachineId = DecodeBase64(TransformTextWith(logger, StringTable.Lookup.GetString(30478)));
                }

                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(30526)) != null)
                    {
                        IsUpgradable = ParseBool(TransformTextWith(logger, StringTable.Lookup.GetString(30606)));
                    }
                    else
                    {
                        IsUpgradable = false;
                    }
                }
                catch
                {
                    IsUpgradable = false;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(30686)) != null)
                    {
                        // Height falls back to 1 and DeviceCount below falls back to 5.
                        Height = ParseInt(TransformTextWith(logger, StringTable.Lookup.GetString(30734)));
                    }
                    else
                    {
                        Height = 1;
                    }
                }
                catch
                {
                    Height = 1;
                }
                try
                {
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(30782)) != null)
                    {
                        DeviceCount = ParseInt(TransformTextWith(logger, StringTable.Lookup.GetString(30840)));
                    }
                    else
                    {
                        DeviceCount = 5;
                    }
                }
                catch
                {
                    DeviceCount = 5;
                }
                try
                {
                    // Whatever the read returns, including null, is stored as is; the empty string
                    // is used only when the read throws.
                    ContactEmail = TransformTextWith(logger, StringTable.Lookup.GetString(30898));
                }
                catch
                {
                    ContactEmail = "";
                }
                try
                {
                    // Cleared first so that an absent or unparsable value leaves null rather than
                    // a previously loaded document.
                    ReportSource = null;
                    if (TransformTextWith(logger, StringTable.Lookup.GetString(30942)) != null)
                    {
                        encoded = (string)TransformTextWith(logger, StringTable.Lookup.GetString(30982));
                        // Every three characters become one byte, and integer division drops a
                        // trailing remainder: 9 characters give 3 bytes, and 10 characters also
                        // give 3. A chunk that ParseByte rejects throws into the empty catch,
                        // which leaves ReportSource null.
                        bytes = new byte[GetTextLength(encoded) / 3];
                        for (int index = 0; index < bytes.Length; index++)
                        {
                            chunk = (string)SliceTextRange(encoded, index * 3, 3);
                            bytes[index] = ParseByte(chunk);
                        }
                        stream = new System.IO.MemoryStream();
                        WriteBytesToStream(stream, bytes, 0, bytes.Length);
                        // The stream is rewound after writing so that the ReportDocument reads
                        // from the first byte instead of from the end.
                        SetStreamPosition(stream, 0L);
                        ReportSource = new Crc32Support.ReportDocument((System.IO.Stream)stream);
                    }
                }
                catch
                {
                }
                try
                {
                    // The table is emptied before it is refilled so that entries from an earlier
                    // call do not remain. If a later step throws, Lookup is left empty or only
                    // partly filled.
                    ClearTable(Lookup);
                    pairsText = (string)TransformTextWith(logger, StringTable.Lookup.GetString(31022));
                    // The parts are used as alternating key and value: element 2i is the key and
                    // 2i+1 the value. An odd count drops the last part, so "a|b|c" adds only the
                    // pair a, b.
                    pairs = (string[])SplitText(pairsText, new char[] { '|' });
                    for (int pairIndex = 0; pairIndex < pairs.Length / 2; pairIndex++)
                    {
                        // Before it is added, each key and each value passes through two text
                        // replacements whose search and replacement strings come from the string
                        // table.
                        AddTableEntry(Lookup, ReplaceText(ReplaceText(pairs[pairIndex * 2], StringTable.Lookup.GetString(31080), StringTable.Lookup.GetString(31096)), StringTable.Lookup.GetString(31102), StringTable.Lookup.GetString(31118)), ReplaceText(ReplaceText(pairs[pairIndex * 2 + 1], StringTable.Lookup.GetString(31124), StringTable.Lookup.GetString(31140)), StringTable.Lookup.GetString(31146), StringTable.Lookup.GetString(31162)));
                    }
                }
                catch
                {
                }
            }
        }
    }
}
