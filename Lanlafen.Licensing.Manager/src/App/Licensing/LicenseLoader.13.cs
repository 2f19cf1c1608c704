/*
 * Fills the fields of the enclosing LicenseState from one record that is pulled out of a
 * HardwareReport and looked up under a string-table key. Each setting follows the same pattern: a
 * presence check decides whether the value is parsed or a fixed default is used, and a catch falls
 * back to that same default when reading or parsing fails. Most settings are independent of each
 * other. IsNetworkBound, however, must be assigned before Payload, because it chooses where
 * Payload comes from. The method ends by rebuilding DecryptedStream and the Properties table from
 * encoded text held in the record.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;
using System.ServiceModel;
using System.Text;
using Stuffy;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.Management;
using ResourceStrings;

namespace App.Licensing
{
    internal sealed partial class LicenseLoader
    {
        internal sealed partial class LicenseState
        {
            /// <summary>
            /// Reads every setting in a fixed order, so later steps can rely on flags assigned
            /// earlier. Only the record lookup, SetStoreName and the Payload assignment sit outside
            /// a try block. An exception from one of these leaves the method, and fields not yet
            /// reached keep their earlier values.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadLicense(HardwareReport e)
            {
                LicenseRecord record = (LicenseRecord)LookupValueMap(ReadDocumentItem(e), StringTable.GetString(32434));
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(32470)) != null)
                    {
                        // IsDateValid is assigned only when both checks pass, so a missing entry
                        // or an empty value leaves its earlier value unchanged. Only a thrown
                        // exception forces it to false.
                        if (GetTextLength(ReadConfigValue(record, StringTable.GetString(32512))) > 0)
                        {
                            IsDateValid = ParseBool(ReadConfigValue(record, StringTable.GetString(32554)));
                        }
                    }
                }
                catch
                {
                    IsDateValid = false;
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(32596)) != null)
                    {
                        // The value is read as a fixed-position text in year-month-day order:
                        // characters 0–3 give the year, 4–5 the month and 6–7 the day.
                        string year = (string)SubstringRange(ReadConfigValue(record, StringTable.GetString(32656)), 0, 4);
                        string month = (string)SubstringRange(ReadConfigValue(record, StringTable.GetString(32716)), 4, 2);
                        string day = (string)SubstringRange(ReadConfigValue(record, StringTable.GetString(32776)), 6, 2);
                        // An invalid part, such as a month of 13, makes the constructor throw. The
                        // empty catch then leaves ExpirationDate as it was, and it is also left
                        // alone when the entry is absent.
                        ExpirationDate = new DateTime(ParseInt(year), ParseInt(month), ParseInt(day));
                    }
                }
                catch
                {
                }
                SetStoreName(ActiveHandle, ReadConfigValue(record, StringTable.GetString(32836)));
                try
                {
                    // For this and the flags below, the entry checked for null and the entry
                    // parsed are separate string-table lookups. A null result picks the default
                    // shown in the else branch, and the catch uses the same default.
                    if (ReadConfigValue(record, StringTable.GetString(32858)) != null)
                    {
                        IsActive = ParseBool(ReadConfigValue(record, StringTable.GetString(32908)));
                    }
                    else
                    {
                        IsActive = false;
                    }
                }
                catch
                {
                    IsActive = false;
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(32958)) != null)
                    {
                        IsLicensed = ParseBool(ReadConfigValue(record, StringTable.GetString(32996)));
                    }
                    else
                    {
                        IsLicensed = false;
                    }
                }
                catch
                {
                    IsLicensed = false;
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(33034)) != null)
                    {
                        IsRegistered = ParseBool(ReadConfigValue(record, StringTable.GetString(33072)));
                    }
                    else
                    {
                        // IsRegistered, IsCommercial, IsExpired and IsNetworkBound default to
                        // true. IsActive, IsLicensed, IsNetworkEnabled, IsActivated and
                        // IsDeveloper default to false.
                        IsRegistered = true;
                    }
                }
                catch
                {
                    IsRegistered = true;
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(33110)) != null)
                    {
                        IsCommercial = ParseBool(ReadConfigValue(record, StringTable.GetString(33152)));
                    }
                    else
                    {
                        IsCommercial = true;
                    }
                }
                catch
                {
                    IsCommercial = true;
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(33194)) != null)
                    {
                        IsExpired = ParseBool(ReadConfigValue(record, StringTable.GetString(33232)));
                    }
                    else
                    {
                        IsExpired = true;
                    }
                }
                catch
                {
                    IsExpired = true;
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(33270)) != null)
                    {
                        IsNetworkEnabled = ParseBool(ReadConfigValue(record, StringTable.GetString(33324)));
                    }
                    else
                    {
                        IsNetworkEnabled = false;
                    }
                }
                catch
                {
                    IsNetworkEnabled = false;
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(33378)) != null)
                    {
                        // The text is converted through ParseEnum against License.EvaluationType.
                        // Any failure, including a name that is not a member of the enum, falls
                        // back to Trial_Days.
                        EvaluationKind = (License.EvaluationType)ParseEnum(typeof(License.EvaluationType), ReadConfigValue(record, StringTable.GetString(33428)));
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
                    if (ReadConfigValue(record, StringTable.GetString(33478)) != null)
                    {
                        Revision = ParseInt(ReadConfigValue(record, StringTable.GetString(33528)));
                    }
                    else
                    {
                        // Revision defaults to 1 both when the entry is missing and when it cannot
                        // be parsed as an integer.
                        Revision = 1;
                    }
                }
                catch
                {
                    Revision = 1;
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(33578)) != null)
                    {
                        IsActivated = ParseBool(ReadConfigValue(record, StringTable.GetString(33640)));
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
                    if (ReadConfigValue(record, StringTable.GetString(33702)) != null)
                    {
                        IsNetworkBound = ParseBool(ReadConfigValue(record, StringTable.GetString(33774)));
                    }
                    else
                    {
                        IsNetworkBound = true;
                    }
                }
                catch
                {
                    IsNetworkBound = true;
                }
                // Because IsNetworkBound defaults to true, a record without this entry always
                // takes the DynamicInvoker branch.
                if (IsNetworkBound)
                {
                    Payload = new DynamicInvoker().KeyBytes;
                }
                else
                {
                    // This branch is the only one that reads the key material from the record
                    // itself. A decoding failure is not caught here.
                    Payload = DecodeBase64(ReadConfigValue(record, StringTable.GetString(33846)));
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(33894)) != null)
                    {
                        IsDeveloper = ParseBool(ReadConfigValue(record, StringTable.GetString(33974)));
                    }
                    else
                    {
                        IsDeveloper = false;
                    }
                }
                catch
                {
                    IsDeveloper = false;
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(34054)) != null)
                    {
                        PJEnJutaGw = ParseInt(ReadConfigValue(record, StringTable.GetString(34102)));
                    }
                    else
                    {
                        // PJEnJutaGw falls back to 1 and O9JnO2CLUC to 5, whether the entry is
                        // missing or fails to parse.
                        PJEnJutaGw = 1;
                    }
                }
                catch
                {
                    PJEnJutaGw = 1;
                }
                try
                {
                    if (ReadConfigValue(record, StringTable.GetString(34150)) != null)
                    {
                        O9JnO2CLUC = ParseInt(ReadConfigValue(record, StringTable.GetString(34208)));
                    }
                    else
                    {
                        O9JnO2CLUC = 5;
                    }
                }
                catch
                {
                    O9JnO2CLUC = 5;
                }
                try
                {
                    // The raw value is stored without a null check. Only an exception replaces it
                    // with an empty string.
                    KsEnvW6Pvd = ReadConfigValue(record, StringTable.GetString(34266));
                }
                catch
                {
                    KsEnvW6Pvd = "";
                }
                try
                {
                    // Clearing DecryptedStream first means any failure later in this block leaves
                    // it null rather than holding a stream from an earlier load.
                    DecryptedStream = null;
                    if (ReadConfigValue(record, StringTable.GetString(34310)) != null)
                    {
                        string encoded = (string)ReadConfigValue(record, StringTable.GetString(34350));
                        // Every three characters of text become one byte, and the length is
                        // rounded down. A 9-character text yields 3 chunks at offsets 0, 3 and 6;
                        // a 10-character text also yields 3, and its last character is ignored.
                        byte[] bytes = new byte[GetTextLength(encoded) / 3];
                        int i = 0;
                        while (i < bytes.Length)
                        {
                            string chunk = (string)SubstringRange(encoded, i * 3, 3);
                            // If any chunk fails to parse, the whole block is abandoned and
                            // DecryptedStream stays null.
                            bytes[i] = ParseByte(chunk);
                            i++;
                        }
                        MemoryStream memoryStream = new MemoryStream();
                        WriteStreamBytes(memoryStream, bytes, 0, bytes.Length);
                        // The position is rewound to 0 after writing, so the HardwareReport reads
                        // from the first byte instead of from the end.
                        SetStreamPosition(memoryStream, 0L);
                        DecryptedStream = new HardwareReport(memoryStream);
                    }
                }
                catch
                {
                }
                try
                {
                    // Clearing the table first stops entries from a previous load from surviving.
                    // If a later step throws, only the pairs added before the failure remain.
                    ClearHashtable(Properties);
                    string propertyText = (string)ReadConfigValue(record, StringTable.GetString(34390));
                    string[] parts = (string[])SplitText(propertyText, new char[]
                    {
                        '|'
                    });
                    // Parts are taken in key/value pairs, and an odd trailing part is dropped. For
                    // example, "a|1|b|2|c" splits into 5 parts, which gives 2 pairs, and "c" is
                    // ignored.
                    for (int j = 0; j < parts.Length / 2; j++)
                    {
                        // The key and the value each pass through two ReplaceText calls in the
                        // same order before being added. The first replacement is applied before
                        // the second, so its output can be changed by the second.
                        AddHashEntry(Properties, ReplaceText(ReplaceText(parts[j * 2], StringTable.GetString(34448), StringTable.GetString(34464)), StringTable.GetString(34470), StringTable.GetString(34486)), ReplaceText(ReplaceText(parts[j * 2 + 1], StringTable.GetString(34492), StringTable.GetString(34508)), StringTable.GetString(34514), StringTable.GetString(34530)));
                    }
                }
                catch
                {
                }
            }
        }
    }
}
