/*
 * Fills a LicenseState from one record read out of a CompressionStream: it finds the record, then
 * reads each setting into its own field. Every read is wrapped in its own try, so a missing or
 * unparsable entry falls back to that field's default and the remaining entries are still read.
 * Each entry name comes from ResourceLookup.MessageTable by number. The IsFinished flag is read
 * before MachineInfo is chosen, because it decides where MachineInfo comes from.
 */
using System;
using System.IO;

namespace App.Security {

    internal sealed partial class AesFileCipher {
        internal sealed partial class LicenseState {
            /// <summary>
            /// Each setting is read independently, in a fixed order. Only the record lookup, the
            /// SetNodeName call and the non-finished MachineInfo decode are outside any try, so a
            /// failure in one of those three escapes to the caller and stops the fields after it
            /// from being set.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void ReadLicense2(AesFileCipher.CompressionStream e) {
                // Declarations
                AesFileCipher.LicenseRecord record;
                string year, month, day, encoded;
                byte[] bytes;
                int index;
                string triple;
                MemoryStream stream;
                string propertyText;
                string[] parts;
                int pairIndex;
                // If the record cannot be found or cast, the exception leaves the method before
                // any field has been changed.
                record = (AesFileCipher.LicenseRecord)FindEntry(ReadWriterBuffer(e), ResourceLookup.MessageTable.GetString(29608));
                try {
                    // IsBlocked changes only when the looked-up entry exists and its text is
                    // non-empty; when the entry is absent, the current value is kept rather than
                    // reset.
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(29644)) != null) {
                        if (GetTextLength(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(29686))) > 0) {
                            IsBlocked = ParseBool(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(29728)));
                        }
                    }
                } catch {
                    IsBlocked = false;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(29770)) != null) {
                        // The date is cut from fixed positions in one compact string: characters
                        // 0–3 form the year, 4–5 the month and 6–7 the day.
                        year = (string)TakeSubstring(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(29830)), 0, 4);
                        month = (string)TakeSubstring(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(29890)), 4, 2);
                        day = (string)TakeSubstring(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(29950)), 6, 2);
                        // An invalid part or an impossible date throws into the empty catch below,
                        // so ExpiryDate keeps its previous value.
                        ExpiryDate = new DateTime(ParseInt(year), ParseInt(month), ParseInt(day));
                    }
                } catch {
                }
                // This step has no try, so a failure here propagates out of the method.
                SetNodeName(CachedKey, LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30010)));
                try {
                    // From here on, each flag follows the same pattern: the parsed value when the
                    // entry exists, otherwise a fixed default. The same default is used when
                    // parsing throws, so "absent" and "malformed" cannot be told apart afterwards.
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30032)) != null) {
                        HasSupport2 = ParseBool(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30082)));
                    } else {
                        HasSupport2 = false;
                    }
                } catch { 
                    HasSupport2 = false;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30132)) != null) {
                        IsOnline2 = ParseBool(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30170)));
                    } else {
                        IsOnline2 = false;
                    }
                } catch {
                    IsOnline2 = false;
                }
                try {
                    // Unlike the flags above, an absent or bad entry defaults to true here.
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30208)) != null) {
                        IsActivated2 = ParseBool(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30246)));
                    } else {
                        IsActivated2 = true;
                    }
                } catch {
                    IsActivated2 = true;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30284)) != null) {
                        HasSupport = ParseBool(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30326)));
                    } else {
                        HasSupport = true;
                    }
                } catch {
                    HasSupport = true;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30368)) != null) {
                        AllowsExport = ParseBool(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30406)));
                    } else {
                        AllowsExport = true;
                    }
                } catch {
                    AllowsExport = true;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30444)) != null) {
                        IsExpiryKnown = ParseBool(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30498)));
                    } else {
                        IsExpiryKnown = false;
                    }
                } catch {
                    IsExpiryKnown = false;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30552)) != null) {
                        // The entry text is parsed by ParseEnum against License.EvaluationType,
                        // and Trial_Days is the fallback.
                        Edition = (License.EvaluationType)ParseEnum(ResolveType(typeof(License.EvaluationType).TypeHandle), LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30602)));
                    } else {
                        Edition = License.EvaluationType.Trial_Days;
                    }
                } catch {
                    Edition = License.EvaluationType.Trial_Days;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30652)) != null) {
                        // A missing build number becomes 1, never 0.
                        BuildNumber = ParseInt(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30702)));
                    } else {
                        BuildNumber = 1;
                    }
                } catch {
                    BuildNumber = 1;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30752)) != null) {
                        IsFloating = ParseBool(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30814)));
                    } else {
                        IsFloating = false;
                    }
                } catch {
                    IsFloating = false;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30876)) != null) {
                        IsFinished = ParseBool(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(30948)));
                    } else {
                        IsFinished = true;
                    }
                } catch {
                    IsFinished = true;
                }
                // IsFinished must already be set here. When it is true, MachineInfo comes from a
                // new KeyStore's Key3. Otherwise it is Base64-decoded from the record, outside any
                // try, so bad text throws out of the method.
                if (IsFinished) {
                    MachineInfo = new AesFileCipher.KeyStore().Key3();
                } else {
                    MachineInfo = DecodeBase64(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31020)));
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31068)) != null) {
                        AllowsUpdates = ParseBool(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31148)));
                    } else {
                        AllowsUpdates = false;
                    }
                } catch {
                    AllowsUpdates = false;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31228)) != null) {
                        MaxUsers = ParseInt(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31276)));
                    } else {
                        MaxUsers = 1;
                    }
                } catch {
                    MaxUsers = 1;
                }
                try {
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31324)) != null) {
                        // With no entry, the grace period becomes 5.
                        GracePeriodDays2 = ParseInt(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31382)));
                    } else {
                        GracePeriodDays2 = 5;
                    }
                } catch {
                    GracePeriodDays2 = 5;
                }
                try {
                    // Only an exception turns Comment into an empty string; whatever
                    // LoadSectionValue returns, including null, is stored as is.
                    Comment = LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31440));
                } catch {
                    Comment = "";
                }
                try {
                    // CachedLicense is cleared first, so it stays null when the entry is absent or
                    // when decoding fails before the stream is built.
                    CachedLicense = null;
                    if (LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31484)) != null) {
                        encoded = (string)LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31524));
                        // Each output byte takes three characters, and the integer division drops
                        // any leftover. For example, a 10-character string gives 3 bytes, from
                        // characters 0–2, 3–5 and 6–8, and the tenth character is ignored.
                        bytes = new byte[GetTextLength(encoded) / 3];
                        for (index = 0; index < bytes.Length; index++) {
                            triple = (string)TakeSubstring(encoded, index * 3, 3);
                            bytes[index] = ParseByte(triple);
                        }
                        stream = new MemoryStream();
                        WriteBytes(stream, bytes, 0, bytes.Length);
                        // The stream is rewound so that the CompressionStream starts reading at
                        // the first written byte.
                        SetStreamPosition(stream, 0L);
                        CachedLicense = new AesFileCipher.CompressionStream(stream);
                    }
                } catch {
                }
                try {
                    // Properties is emptied before parsing, so earlier entries never survive. A
                    // failure part-way through the loop leaves only the pairs added so far.
                    ClearTable(Properties);
                    propertyText = (string)LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31564));
                    // The text is split on '|' and read as alternating key and value parts. For
                    // example, "a|1|b|2|c" gives 5 parts and so 2 pairs, (a,1) and (b,2), and the
                    // unpaired "c" is dropped.
                    parts = (string[])SplitText(propertyText, new char[] { '|' });
                    for (pairIndex = 0; pairIndex < parts.Length / 2; pairIndex++) {
                        // The key and the value each go through two ReplaceText passes with
                        // strings looked up in the message table before the pair is added.
                        AddTableEntry(Properties, ReplaceText(ReplaceText(parts[pairIndex * 2], ResourceLookup.MessageTable.GetString(31622), ResourceLookup.MessageTable.GetString(31638)), ResourceLookup.MessageTable.GetString(31644), ResourceLookup.MessageTable.GetString(31660)), ReplaceText(ReplaceText(parts[pairIndex * 2 + 1], ResourceLookup.MessageTable.GetString(31666), ResourceLookup.MessageTable.GetString(31682)), ResourceLookup.MessageTable.GetString(31688), ResourceLookup.MessageTable.GetString(31704)));
                    }
                } catch {
                }
            }
        }
    }
}
