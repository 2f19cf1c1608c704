/*
 * Reads license settings into the Loader's fields. LoadFields takes a LicenseSource, resolves a
 * root LicenseRecord from it and fills each setting from entries looked up by key. When an entry
 * is absent or fails to parse, the setting falls back to a fixed default. Decompress, LoadFromFile
 * and Decrypt share one pipeline: they copy raw bytes into a MemoryStream and pass it to
 * FinishTransform on a new LicenseLoader. They then wrap the resulting bytes in a rewound stream
 * as a new LicenseSource and hand that to LoadLicense. LoadFromFile reads its bytes from disk
 * first, and afterwards combines six non-empty string fields with the file path.
 */
using System;
using System.Runtime.CompilerServices;

namespace Licensing {
    internal sealed partial class LicenseLoader {
        internal sealed partial class Loader {
            /// <summary>
            /// Each setting is read in its own try block, so one bad entry does not stop the rest.
            /// Only the root lookup, SetSessionName and the Base64 branch of Checksum sit outside a
            /// try, and a failure there propagates out of the method.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadFields(LicenseLoader.LicenseSource source) {
                LicenseLoader.LicenseRecord root = default(LicenseLoader.LicenseRecord);
                string year = default(string), month = default(string), day = default(string), data = default(string);
                byte[] bytes = default(byte[]);
                int index = default(int);
                string chunk = default(string);
                System.IO.MemoryStream stream = default(System.IO.MemoryStream);
                string pairs = default(string);
                string[] parts = default(string[]);
                int pairIndex = default(int);

                // The root record is resolved outside any try block. A source whose container data
                // cannot be resolved, or whose result does not cast to LicenseRecord, makes the
                // whole load fail before any field is changed.
                root = (LicenseLoader.LicenseRecord)ResolveEntry(GetContainerData(source), v.ResourceKeys.abj(31640));
                try {
                    // IsOverridden has no else branch. When the entry is missing or its text has
                    // zero length, the field keeps whatever value it had before this call; only an
                    // exception resets it to false.
                    if (LookupEntry(root, v.ResourceKeys.abj(31676)) != null) {
                        if (GetTextLength(LookupEntry(root, v.ResourceKeys.abj(31718))) > 0) {
                            IsOverridden = ParseBool(LookupEntry(root, v.ResourceKeys.abj(31760)));
                        }
                    }
                } catch {
                    IsOverridden = false;
                }
                try {
                    // The date is read from fixed positions: characters 0 to 3 give the year, 4 to
                    // 5 the month and 6 to 7 the day. A shorter value or one that forms no valid
                    // date throws, and the empty catch then leaves ExpiryDate unchanged.
                    if (LookupEntry(root, v.ResourceKeys.abj(31802)) != null) {
                        year = (string)SubstringRange(LookupEntry(root, v.ResourceKeys.abj(31862)), 0, 4);
                        month = (string)SubstringRange(LookupEntry(root, v.ResourceKeys.abj(31922)), 4, 2);
                        day = (string)SubstringRange(LookupEntry(root, v.ResourceKeys.abj(31982)), 6, 2);
                        ExpiryDate = new System.DateTime(ParseInt(year), ParseInt(month), ParseInt(day));
                    }
                } catch {
                }
                // This call is not guarded, so a failure here, including in the lookup, propagates
                // to the caller and leaves every later setting unassigned by this call.
                SetSessionName(ActiveSession, LookupEntry(root, v.ResourceKeys.abj(32042)));
                try {
                    // From here each setting follows one pattern: a missing entry and a parse
                    // failure yield the same default. IsLocked2, IsActivated, IsNetworkLicense,
                    // IsCentered and IsLocked default to false, while IsExpired2, IsBlocked2,
                    // IsPerpetual2 and IsHighlighted default to true.
                    if (LookupEntry(root, v.ResourceKeys.abj(32064)) != null) {
                        IsLocked2 = ParseBool(LookupEntry(root, v.ResourceKeys.abj(32114)));
                    }
                    else {
                        IsLocked2 = false;
                    }
                } catch {
                    IsLocked2 = false;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(32164)) != null) {
                        IsActivated = ParseBool(LookupEntry(root, v.ResourceKeys.abj(32202)));
                    }
                    else {
                        IsActivated = false;
                    }
                } catch {
                    IsActivated = false;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(32240)) != null) {
                        IsExpired2 = ParseBool(LookupEntry(root, v.ResourceKeys.abj(32278)));
                    }
                    else {
                        IsExpired2 = true;
                    }
                } catch {
                    IsExpired2 = true;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(32316)) != null) {
                        IsBlocked2 = ParseBool(LookupEntry(root, v.ResourceKeys.abj(32358)));
                    }
                    else {
                        IsBlocked2 = true;
                    }
                } catch {
                    IsBlocked2 = true;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(32400)) != null) {
                        IsPerpetual2 = ParseBool(LookupEntry(root, v.ResourceKeys.abj(32438)));
                    }
                    else {
                        IsPerpetual2 = true;
                    }
                } catch {
                    IsPerpetual2 = true;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(32476)) != null) {
                        IsNetworkLicense = ParseBool(LookupEntry(root, v.ResourceKeys.abj(32530)));
                    }
                    else {
                        IsNetworkLicense = false;
                    }
                } catch {
                    IsNetworkLicense = false;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(32584)) != null) {
                        // The value is parsed against License.EvaluationType through ResolveType
                        // on its type handle. A missing entry or a value for which ParseEnum
                        // throws gives Trial_Days.
                        EvaluationKind2 = (License.EvaluationType)ParseEnum(ResolveType(typeof(License.EvaluationType).TypeHandle), LookupEntry(root, v.ResourceKeys.abj(32634)));
                    }
                    else {
                        EvaluationKind2 = License.EvaluationType.Trial_Days;
                    }
                } catch {
                    EvaluationKind2 = License.EvaluationType.Trial_Days;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(32684)) != null) {
                        // Numeric settings use fixed defaults both when the entry is missing and
                        // when ParseInt throws: ErrorCount and GraceDays fall back to 1, and
                        // Edition to 5.
                        ErrorCount = ParseInt(LookupEntry(root, v.ResourceKeys.abj(32734)));
                    }
                    else {
                        ErrorCount = 1;
                    }
                } catch {
                    ErrorCount = 1;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(32784)) != null) {
                        IsCentered = ParseBool(LookupEntry(root, v.ResourceKeys.abj(32846)));
                    }
                    else {
                        IsCentered = false;
                    }
                } catch {
                    IsCentered = false;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(32908)) != null) {
                        IsHighlighted = ParseBool(LookupEntry(root, v.ResourceKeys.abj(32980)));
                    }
                    else {
                        IsHighlighted = true;
                    }
                } catch {
                    IsHighlighted = true;
                }
                // Because IsHighlighted defaults to true, the Base64 entry is read only when that
                // entry is present and parses as false. In every other case the key bytes come
                // from a new BinaryPayload.
                if (IsHighlighted) {
                    Checksum = new BinaryPayload().GetKeyBytes();
                }
                else {
                    // This branch has no try block, so a value FromBase64 cannot decode throws out
                    // of LoadFields and skips every setting after Checksum.
                    Checksum = FromBase64(LookupEntry(root, v.ResourceKeys.abj(33052)));
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(33100)) != null) {
                        IsLocked = ParseBool(LookupEntry(root, v.ResourceKeys.abj(33180)));
                    }
                    else {
                        IsLocked = false;
                    }
                } catch {
                    IsLocked = false;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(33260)) != null) {
                        GraceDays = ParseInt(LookupEntry(root, v.ResourceKeys.abj(33308)));
                    }
                    else {
                        GraceDays = 1;
                    }
                } catch {
                    GraceDays = 1;
                }
                try {
                    if (LookupEntry(root, v.ResourceKeys.abj(33356)) != null) {
                        Edition = ParseInt(LookupEntry(root, v.ResourceKeys.abj(33414)));
                    }
                    else {
                        Edition = 5;
                    }
                } catch {
                    Edition = 5;
                }
                try {
                    // Only an exception gives an empty Owner; a lookup that returns without
                    // throwing is stored as returned.
                    Owner = LookupEntry(root, v.ResourceKeys.abj(33472));
                } catch {
                    Owner = "";
                }
                try {
                    // Content is cleared first, so a missing entry or any failure while decoding
                    // leaves it null rather than holding the source from an earlier load.
                    Content = null;
                    if (LookupEntry(root, v.ResourceKeys.abj(33516)) != null) {
                        data = (string)LookupEntry(root, v.ResourceKeys.abj(33556));
                        // The text is decoded in fixed three-character groups, each parsed as one
                        // byte. Integer division drops a trailing group of one or two characters,
                        // so a 10-character value yields 3 bytes taken from offsets 0, 3 and 6.
                        bytes = new byte[GetTextLength(data) / 3];
                        for (index = 0; index < bytes.Length; index++) {
                            chunk = (string)SubstringRange(data, index * 3, 3);
                            bytes[index] = ParseByte(chunk);
                        }
                        stream = new System.IO.MemoryStream();
                        WriteBytes(stream, bytes, 0, bytes.Length);
                        // Writing leaves the position at the end of the stream; rewinding to 0
                        // lets the LicenseSource read the decoded bytes from the start.
                        SetStreamPosition(stream, 0L);
                        Content = new LicenseLoader.LicenseSource((System.IO.Stream)stream);
                    }
                } catch {
                }
                try {
                    // Attributes is cleared before parsing, so an exception part-way through
                    // leaves only the pairs added up to that point.
                    ClearTable(Attributes);
                    pairs = (string)LookupEntry(root, v.ResourceKeys.abj(33596));
                    // The text is split on '|' and consumed as alternating key and value. With 5
                    // parts the loop runs twice, adding parts 0 and 1 and then parts 2 and 3, and
                    // the unpaired last part is ignored.
                    parts = (string[])SplitText(pairs, new char[] { '|', });
                    for (pairIndex = 0; pairIndex < parts.Length / 2; pairIndex++) {
                        // Both the key and the value pass through two successive ReplaceText calls
                        // before being added, each call replacing one looked-up string with
                        // another.
                        AddToTable(Attributes, ReplaceText(ReplaceText(parts[pairIndex * 2], v.ResourceKeys.abj(33654), v.ResourceKeys.abj(33670)), v.ResourceKeys.abj(33676), v.ResourceKeys.abj(33692)), ReplaceText(ReplaceText(parts[pairIndex * 2 + 1], v.ResourceKeys.abj(33698), v.ResourceKeys.abj(33714)), v.ResourceKeys.abj(33720), v.ResourceKeys.abj(33736)));
                    }
                } catch {
                }
            }
            /// <summary>
            /// Runs the shared pipeline on an in-memory byte array: the bytes are copied into a
            /// stream, transformed by FinishTransform on a new LicenseLoader, and the result is
            /// loaded through LoadLicense. A null data array throws when its Length is read.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Decompress(byte[] data) {
                System.IO.MemoryStream input = default(System.IO.MemoryStream);
                LicenseLoader loader = default(LicenseLoader);
                byte[] decoded = default(byte[]);
                System.IO.MemoryStream output = default(System.IO.MemoryStream);
                LicenseLoader.LicenseSource source = default(LicenseLoader.LicenseSource);
                input = new System.IO.MemoryStream();
                WriteBytes(input, data, 0, data.Length);
                loader = new LicenseLoader();
                // FinishTransform receives the input stream as written, with the flag true, and
                // its result is cast to a byte array.
                decoded = (byte[])FinishTransform(loader, input, true);
                // The output stream is created with a capacity equal to the decoded length,
                // filled, and then rewound so the LicenseSource sees the bytes from the start.
                output = new System.IO.MemoryStream(decoded.Length);
                SetStreamPosition(output, 0L);
                WriteBytes(output, decoded, 0, decoded.Length);
                SetStreamPosition(output, 0L);
                source = new LicenseLoader.LicenseSource((System.IO.Stream)output);
                CloseStream(output);
                LoadLicense(source);
            }
            /// <summary>
            /// Reads the whole file into memory and runs it through the same transform-and-load
            /// pipeline as Decompress. It then rebases path-like fields on the given path.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadFromFile(string path) {
                System.IO.FileStream file = default(System.IO.FileStream);
                byte[] buffer = default(byte[]), raw = default(byte[]);
                System.IO.MemoryStream input = default(System.IO.MemoryStream);
                LicenseLoader loader = default(LicenseLoader);
                byte[] decoded = default(byte[]);
                System.IO.MemoryStream output = default(System.IO.MemoryStream);
                LicenseLoader.LicenseSource source = default(LicenseLoader.LicenseSource);
                // FileMode.Open requires the file to exist, so a missing file throws before any
                // state changes.
                file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                SetStreamPosition(file, 0L);
                // The buffer is sized from the stream length and filled by a single ReadBytes2
                // call, and the file is closed before the transform starts.
                buffer = new byte[GetStreamLength(file)];
                ReadBytes2(file, buffer, 0, buffer.Length);
                CloseStream(file);
                raw = buffer;
                input = new System.IO.MemoryStream();
                WriteBytes(input, raw, 0, raw.Length);
                loader = new LicenseLoader();
                decoded = (byte[])FinishTransform(loader, input, true);
                output = new System.IO.MemoryStream(decoded.Length);
                SetStreamPosition(output, 0L);
                WriteBytes(output, decoded, 0, decoded.Length);
                SetStreamPosition(output, 0L);
                source = new LicenseLoader.LicenseSource((System.IO.Stream)output);
                CloseStream(output);
                LoadLicense(source);
                // After LoadLicense, each of these six string fields with a non-zero length is
                // replaced by CombinePaths(path, value). Fields of zero length stay as loaded.
                if (GetTextLength(Buffer) > 0) {
                    Buffer = CombinePaths(path, (string)Buffer);
                }
                if (GetTextLength(CustomerName) > 0) {
                    CustomerName = CombinePaths(path, (string)CustomerName);
                }
                if (GetTextLength(CompanyName) > 0) {
                    CompanyName = CombinePaths(path, (string)CompanyName);
                }
                if (GetTextLength(BackupPath) > 0) {
                    BackupPath = CombinePaths(path, (string)BackupPath);
                }
                if (GetTextLength(Backup) > 0) {
                    Backup = CombinePaths(path, (string)Backup);
                }
                if (GetTextLength(ActivationToken) > 0) {
                    ActivationToken = CombinePaths(path, (string)ActivationToken);
                }
            }
            /// <summary>
            /// Follows the same pipeline as Decompress. Here original and payload are both the
            /// caller's array rather than copies, so the bytes are read directly from data.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Decrypt(byte[] data) {
                byte[] original = default(byte[]), payload = default(byte[]);
                System.IO.MemoryStream input = default(System.IO.MemoryStream);
                LicenseLoader loader = default(LicenseLoader);
                byte[] decoded = default(byte[]);
                System.IO.MemoryStream output = default(System.IO.MemoryStream);
                LicenseLoader.LicenseSource source = default(LicenseLoader.LicenseSource);
                original = data;
                payload = original;
                input = new System.IO.MemoryStream();
                WriteBytes(input, payload, 0, payload.Length);
                loader = new LicenseLoader();
                // A new LicenseLoader instance performs the transform for this call, as in the
                // other two loading methods.
                decoded = (byte[])FinishTransform(loader, input, true);
                output = new System.IO.MemoryStream(decoded.Length);
                SetStreamPosition(output, 0L);
                WriteBytes(output, decoded, 0, decoded.Length);
                SetStreamPosition(output, 0L);
                source = new LicenseLoader.LicenseSource((System.IO.Stream)output);
                CloseStream(output);
                LoadLicense(source);
            }
        }
    }
}
