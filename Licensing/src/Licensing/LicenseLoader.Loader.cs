/*
 * Turns the loader's license state into serialized bytes and files, and resolves paths against a
 * base file. BuildRecord copies each state value as a string entry into one LicenseRecord,
 * attaches it to a new LicenseSource and replaces Checksum along the way. Every byte-producing
 * method follows the same pattern: WriteContainer writes a source into a MemoryStream, then
 * TransformStream runs on a fresh LicenseLoader. When IsOfflineModeAllowed is true,
 * BuildLicenseText and SaveLicense wrap the payload and a CreateSession result, keyed from
 * ActiveSession, as two base64 entries in a second record. Because BuildPayload calls BuildRecord,
 * each of those calls reassigns Checksum.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using v;

namespace Licensing
{
	internal sealed partial class LicenseLoader
	{
        internal sealed partial class Loader
        {
            /// <summary>
            /// Entries are added in a fixed order, each value turned into a string with an empty
            /// final argument. The method returns a source that holds this one record only after it
            /// is registered at the end.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public LicenseSource BuildRecord()
            {
                LicenseSource source = new LicenseSource();
                LicenseRecord record = new LicenseRecord(ResourceKeys.abj(20618));
                string sessionText = "";
                // GetSessionToken is called again on every pass, both for the bound and for the
                // element. Each byte is formatted with the same format key and appended in order,
                // so a 3-byte token yields three formatted pieces joined together with no
                // separator.
                for (int index = 0; index < ((Array)GetSessionToken(ActiveSession)).Length; index++)
                {
                    sessionText = (string)ConcatStrings(sessionText, ((byte[])GetSessionToken(ActiveSession))[index].ToString(ResourceKeys.abj(20654)));
                }
                ConfigureEntry(record, ResourceKeys.abj(20662), sessionText, "");
                ConfigureEntry(record, ResourceKeys.abj(20684), IsOverridden.ToString(), "");
                // Year, month and day are each formatted with their own format key and joined by
                // ConcatThree into one entry value.
                ConfigureEntry(record, ResourceKeys.abj(20726), ConcatThree(ExpiryDate.Year.ToString(ResourceKeys.abj(20786)), ExpiryDate.Month.ToString(ResourceKeys.abj(20794)), ExpiryDate.Day.ToString(ResourceKeys.abj(20802))), "");
                ConfigureEntry(record, ResourceKeys.abj(20810), IsLocked2.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(20860), IsActivated.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(20898), IsExpired2.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(20936), IsBlocked2.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(20978), IsPerpetual2.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(21016), IsNetworkLicense.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(21070), EvaluationKind2.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(21120), ErrorCount.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(21170), IsCentered.ToString(), "");
                // Checksum is overwritten here with fresh bytes from a new BinaryPayload before
                // being base64-encoded. Any later reader of the field sees the value from the most
                // recent BuildRecord call.
                Checksum = new BinaryPayload().GetKeyBytes();
                ConfigureEntry(record, ResourceKeys.abj(21232), ToBase64(Checksum), "");
                ConfigureEntry(record, ResourceKeys.abj(21280), IsHighlighted.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(21352), IsLocked.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(21432), GraceDays.ToString(), "");
                ConfigureEntry(record, ResourceKeys.abj(21480), Edition.ToString(), "");

                // Content is serialized into memory and its bytes are rendered with the same
                // per-byte loop used for the session token. The bytes are taken before the writer
                // and stream are closed.
                MemoryStream contentStream = new MemoryStream();
                StreamWriter contentWriter = new StreamWriter(contentStream);
                WriteContainer(Content, contentWriter);
                byte[] contentBytes = (byte[])ToByteArray(contentStream);
                string contentText = "";
                for (int index = 0; index < contentBytes.Length; index++)
                {
                    contentText = (string)ConcatStrings(contentText, contentBytes[index].ToString(ResourceKeys.abj(21538)));
                }
                CloseWriter(contentWriter);
                CloseStream(contentStream);
                ConfigureEntry(record, ResourceKeys.abj(21546), contentText, "");
                ConfigureEntry(record, ResourceKeys.abj(21586), Owner, "");

                // Each attribute becomes five joined pieces: the text so far, the key with two
                // replacements applied, a separator, the value with two replacements applied, and
                // a terminator. The order follows the Attributes enumerator. An empty table leaves
                // the text empty before the final replacement.
                string attributesText = "";
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)GetTableEnumerator(Attributes);
                while (MoveNextItem(enumerator))
                {
                    string[] parts = new string[5];
                    parts[0] = attributesText;
                    parts[1] = (string)ReplaceText(ReplaceText(GetEntryKey(enumerator).ToString(), ResourceKeys.abj(21630), ResourceKeys.abj(21636)), ResourceKeys.abj(21652), ResourceKeys.abj(21658));
                    parts[2] = ResourceKeys.abj(21674);
                    parts[3] = (string)ReplaceText(ReplaceText(GetEntryValue(enumerator).ToString(), ResourceKeys.abj(21680), ResourceKeys.abj(21686)), ResourceKeys.abj(21702), ResourceKeys.abj(21708));
                    parts[4] = ResourceKeys.abj(21724);
                    attributesText = (string)JoinStrings(parts);
                }
                // The final replacement runs once over the whole accumulated text, after every
                // pair has been appended.
                attributesText = (string)ReplaceText(attributesText, ResourceKeys.abj(21730), ResourceKeys.abj(21736));
                ConfigureEntry(record, ResourceKeys.abj(21742), attributesText, "");

                // The record is attached only after all entries are set, so the returned source
                // carries the complete record.
                RegisterHandler(GetContainerData(source), record);
                return source;
            }

            /// <summary>
            /// ToByteArray, ToEncodedBytes and ToSignedBytes differ only in the flags passed to
            /// BuildReport: (false, false), (true, false) and (false, true). Each then serializes
            /// with a new LicenseLoader and passes true to TransformStream.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ToByteArray()
            {
                LicenseSource source = BuildReport(false, false);
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                WriteContainer(source, writer);
                LicenseLoader loader = new LicenseLoader();
                return (byte[])TransformStream(loader, stream, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ToEncodedBytes()
            {
                LicenseSource source = BuildReport(true, false);
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                WriteContainer(source, writer);
                LicenseLoader loader = new LicenseLoader();
                return (byte[])TransformStream(loader, stream, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ToSignedBytes()
            {
                LicenseSource source = BuildReport(false, true);
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                WriteContainer(source, writer);
                LicenseLoader loader = new LicenseLoader();
                return (byte[])TransformStream(loader, stream, true);
            }

            /// <summary>
            /// Same write-and-transform step as the report methods, applied to the output of
            /// BuildRecord.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] BuildPayload()
            {
                LicenseSource source = BuildRecord();
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                WriteContainer(source, writer);
                LicenseLoader loader = new LicenseLoader();
                return (byte[])TransformStream(loader, stream, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] BuildLicenseText()
            {
                // When offline mode is not allowed, the plain payload is returned without the
                // second wrapping record.
                if (!IsOfflineModeAllowed)
                {
                    return BuildPayload();
                }
                byte[] payload = BuildPayload();
                // The payload is built once, and both the plain copy and the CreateSession result
                // are taken from that same array. The two entries therefore describe identical
                // content.
                byte[] encrypted = (byte[])CreateSession(ExtractKey(ActiveSession), payload);
                LicenseSource source = new LicenseSource();
                LicenseRecord record = new LicenseRecord(ResourceKeys.abj(21800));
                ConfigureEntry(record, ResourceKeys.abj(21848), ToBase64(payload), "");
                ConfigureEntry(record, ResourceKeys.abj(21878), ToBase64(encrypted), "");
                RegisterHandler(GetContainerData(source), record);
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                WriteContainer(source, writer);
                LicenseLoader loader = new LicenseLoader();
                byte[] result = (byte[])TransformStream(loader, stream, true);
                CloseWriter(writer);
                return result;
            }

            /// <summary>
            /// Static form of the shared pipeline that accepts any object WriteContainer can write.
            /// It uses no instance state.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] Serialize(object source)
            {
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                WriteContainer(source, writer);
                LicenseLoader loader = new LicenseLoader();
                return (byte[])TransformStream(loader, stream, true);
            }

            /// <summary>
            /// The payload goes through Compress before writing. FileMode.Create truncates an
            /// existing file or creates a new one.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SaveToFile(string fileName)
            {
                byte[] data = BuildPayload();
                data = Compress(data);
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                WriteBytes(file, data, 0, data.Length);
                CloseStream(file);
            }

            /// <summary>
            /// Wraps the given bytes and ByteBuffer as two base64 entries in a new record and
            /// serializes them. It is the only method here that passes false to TransformStream.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] Compress(byte[] data)
            {
                LicenseSource source = new LicenseSource();
                LicenseRecord record = new LicenseRecord(ResourceKeys.abj(21916));
                ConfigureEntry(record, ResourceKeys.abj(21964), ToBase64(data), "");
                ConfigureEntry(record, ResourceKeys.abj(21994), ToBase64(ByteBuffer), "");
                RegisterHandler(GetContainerData(source), record);
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                WriteContainer(source, writer);
                LicenseLoader loader = new LicenseLoader();
                return (byte[])TransformStream(loader, stream, false);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SaveLicense(string fileName)
            {
                // Without offline mode, the raw payload is written straight to the file and the
                // method returns early.
                if (!IsOfflineModeAllowed)
                {
                    byte[] plainData = BuildPayload();
                    FileStream plainFile = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                    WriteBytes(plainFile, plainData, 0, plainData.Length);
                    CloseStream(plainFile);
                    return;
                }
                // This branch mirrors BuildLicenseText step for step, but writes the wrapped
                // result to fileName instead of returning it.
                byte[] payload = BuildPayload();
                byte[] encrypted = (byte[])CreateSession(ExtractKey(ActiveSession), payload);
                LicenseSource source = new LicenseSource();
                LicenseRecord record = new LicenseRecord(ResourceKeys.abj(22032));
                ConfigureEntry(record, ResourceKeys.abj(22080), ToBase64(payload), "");
                ConfigureEntry(record, ResourceKeys.abj(22110), ToBase64(encrypted), "");
                RegisterHandler(GetContainerData(source), record);
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                WriteContainer(source, writer);
                LicenseLoader loader = new LicenseLoader();
                byte[] data = (byte[])TransformStream(loader, stream, true);
                CloseWriter(writer);
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                WriteBytes(file, data, 0, data.Length);
                CloseStream(file);
            }

            /// <summary>
            /// Writes the ToByteArray output, which is the report built with both flags false, over
            /// any existing file.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SaveCompressed(string fileName)
            {
                byte[] data = ToByteArray();
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                WriteBytes(file, data, 0, data.Length);
                CloseStream(file);
            }

            /// <summary>
            /// The check removes two substrings from path, takes its directory and upper-cases it.
            /// It then looks for the upper-cased base directory plus a suffix anywhere inside it,
            /// so the match is case-insensitive and not limited to the start. With no match, or on
            /// any exception, path comes back unchanged.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public string GetRelativePath(string basePath, string path)
            {
                string result;
                try
                {
                    if (IndexOfText(ToUpperText(GetDirectory(ReplaceText(ReplaceText(path, ResourceKeys.abj(22148), ""), ResourceKeys.abj(22154), ""))), ToUpperText(ConcatStrings(GetDirectory(basePath), ResourceKeys.abj(22160)))) < 0)
                    {
                        result = path;
                    }
                    else
                    {
                        // The prefix length comes from the base directory, and leading or trailing
                        // backslashes are trimmed. For example, with base directory C:\A (4
                        // characters) and path C:\A\B\x.txt, the cut leaves \B\x.txt and trimming
                        // yields B\x.txt.
                        result = (string)TrimChars(SubstringFrom(path, GetTextLength(GetDirectory(basePath))), new char[] {'\\'});
                    }
                }
                catch
                {
                    result = path;
                }
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string CombinePaths(string basePath, string path)
            {
                string result;
                try
                {
                    // A path that starts with '<' is returned untouched and never combined with
                    // the base.
                    if (path != null && GetTextLength(path) > 0 && GetCharAt(path, 0) == '<')
                    {
                        result = path;
                    }
                    else if (IsRootedPath(ReplaceText(ReplaceText(path, ResourceKeys.abj(22166), ""), ResourceKeys.abj(22172), "")))
                    {
                        result = path;
                    }
                    else
                    {
                        // A relative path is joined to the base file's directory with a backslash.
                        // For example, base C:\A\lic.dat with x.txt gives C:\A\x.txt.
                        result = (string)ConcatObjects(GetDirectory(basePath), '\\', path);
                    }
                }
                catch
                {
                    // Any exception during the checks or the join falls back to returning path as
                    // given.
                    result = path;
                }
                return result;
            }
        }
    }
}
