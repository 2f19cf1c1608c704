/*
 * LicenseState turns its license fields into one named LicenseRecord inside a CompressionStream,
 * writes that section through a StreamWriter into a MemoryStream, and passes the stream to
 * TransformStream on a new AesFileCipher to get the output bytes. BuildSection gathers the values
 * and ExportDefault serializes them. ExportEncrypted wraps ExportDefault's bytes in a second
 * record, and SaveToFile compresses ExportDefault's bytes and writes them to disk. ExportRecords,
 * ExportCompact and mYXUrinLIA follow the same pipeline but start from BuildReport with different
 * flag pairs. Every field value is stored as text under a key read from
 * ResourceLookup.MessageTable.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace App.Security 
{

    internal sealed partial class AesFileCipher 
    {

        internal sealed partial class LicenseState {

            /// <summary>
            /// Creates one record named by a message-table string and saves each field into it as
            /// text through SaveSectionValues, passing an empty last argument each time. The record
            /// is added to the section only after all fields are saved, so the section never holds
            /// a half-filled record.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public AesFileCipher.CompressionStream BuildSection()
            {
                AesFileCipher.CompressionStream section;
                AesFileCipher.LicenseRecord record;
                string keyHex;
                MemoryStream licenseStream;
                StreamWriter licenseWriter;
                byte[] licenseBytes;
                string licenseHex;
                string propertiesText;
                IDictionaryEnumerator enumerator;
                string[] parts;


                section = new AesFileCipher.CompressionStream();

                record = new AesFileCipher.LicenseRecord(ResourceLookup.MessageTable.GetString(18586));

                keyHex = "";

                // Each byte of the cached key is formatted with a message-table format string and
                // appended in order. GetNodeCopy(CachedKey) is called both for the loop bound and
                // for each element. An empty key leaves keyHex empty, and the empty string is
                // stored.
                for (int index = 0; index < ((Array)GetNodeCopy(CachedKey)).Length; index++)
                    keyHex = (string)ConcatPair(keyHex, ((byte[])GetNodeCopy(CachedKey))[index].ToString(ResourceLookup.MessageTable.GetString(18622)));

                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(18630), keyHex, "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(18652), IsBlocked.ToString(), "");
                // Year, month and day each get their own format string and are joined by
                // ConcatThree, with no separator added in this call.
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(18694), ConcatThree(ExpiryDate.Year.ToString(ResourceLookup.MessageTable.GetString(18754)), ExpiryDate.Month.ToString(ResourceLookup.MessageTable.GetString(18762)), ExpiryDate.Day.ToString(ResourceLookup.MessageTable.GetString(18770))), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(18778), HasSupport2.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(18828), IsOnline2.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(18866), IsActivated2.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(18904), HasSupport.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(18946), AllowsExport.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(18984), IsExpiryKnown.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19038), Edition.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19088), BuildNumber.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19138), IsFloating.ToString(), "");

                // MachineInfo is replaced with a fresh KeyStore().Key3() result on every call
                // before it is Base64-encoded, so building a section also changes this object's
                // state.
                MachineInfo = new AesFileCipher.KeyStore().Key3();

                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19200), EncodeBase64(MachineInfo), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19248), IsFinished.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19320), AllowsUpdates.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19400), MaxUsers.ToString(), "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19448), GracePeriodDays2.ToString(), "");

                // CachedLicense is serialized through its own writer into memory, so its text can
                // be stored inside this record as a single value.
                licenseStream = new MemoryStream();

                licenseWriter = new StreamWriter(licenseStream);

                WriteTo(CachedLicense, licenseWriter);

                // The bytes are read from the stream before the writer and stream are closed, and
                // then formatted byte by byte in the same way as the key.
                licenseBytes = (byte[])ToByteArray(licenseStream);

                licenseHex = "";

                for (int index = 0; index < licenseBytes.Length; index++)
                    licenseHex = (string)ConcatPair(licenseHex, licenseBytes[index].ToString(ResourceLookup.MessageTable.GetString(19506)));

                CloseWriter(licenseWriter);

                CloseStream(licenseStream);

                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19514), licenseHex, "");
                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19554), Comment, "");

                propertiesText = "";

                enumerator = (IDictionaryEnumerator)GetTableEnumerator(Properties);

                // Each entry is appended as key, separator, value, terminator, with the
                // accumulated text as the first part of the join. For example, two entries give k1
                // sep v1 term k2 sep v2 term. Both key and value go through two text substitutions
                // before joining.
                while (AdvanceEnumerator(enumerator))
                {
                    parts = new string[5];

                    parts[0] = propertiesText;

                    parts[1] = (string)ReplaceText(ReplaceText(GetEntryKey(enumerator).ToString(), ResourceLookup.MessageTable.GetString(19598), ResourceLookup.MessageTable.GetString(19604)), ResourceLookup.MessageTable.GetString(19620), ResourceLookup.MessageTable.GetString(19626));

                    parts[2] = ResourceLookup.MessageTable.GetString(19642);

                    parts[3] = (string)ReplaceText(ReplaceText(GetEntryValue(enumerator).ToString(), ResourceLookup.MessageTable.GetString(19648), ResourceLookup.MessageTable.GetString(19654)), ResourceLookup.MessageTable.GetString(19670), ResourceLookup.MessageTable.GetString(19676));

                    parts[4] = ResourceLookup.MessageTable.GetString(19692);

                    propertiesText = (string)JoinStrings(parts);
                }

                // One more substitution runs over the whole accumulated text. With an empty
                // Properties table it runs on the empty string.
                propertiesText = (string)ReplaceText(propertiesText, ResourceLookup.MessageTable.GetString(19698), ResourceLookup.MessageTable.GetString(19704));

                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19710), propertiesText, "");

                AddEntry(ReadWriterBuffer(section), record);

                return section;
            }

            /// <summary>
            /// Same pipeline as ExportDefault, but it starts from BuildReport(false, false).
            /// ExportCompact passes (true, false) and mYXUrinLIA passes (false, true).
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ExportRecords()
            {
                AesFileCipher.CompressionStream report;
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;


                report = BuildReport(false, false);

                stream = new MemoryStream();

                writer = new StreamWriter(stream);

                WriteTo(report, writer);

                cipher = new AesFileCipher();

                // The filled MemoryStream goes to a new AesFileCipher through TransformStream with
                // the flag true, and the returned object is cast to the byte array result.
                return (byte[])TransformStream(cipher, stream, true);

            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ExportCompact()
            {
                AesFileCipher.CompressionStream report;
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;


                report = BuildReport(true, false);

                stream = new MemoryStream();

                writer = new StreamWriter(stream);

                WriteTo(report, writer);

                cipher = new AesFileCipher();

                return (byte[])TransformStream(cipher, stream, true);

            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] mYXUrinLIA()
            {
                AesFileCipher.CompressionStream report;
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;


                report = BuildReport(false, true);

                stream = new MemoryStream();

                writer = new StreamWriter(stream);

                WriteTo(report, writer);

                cipher = new AesFileCipher();

                return (byte[])TransformStream(cipher, stream, true);

            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ExportDefault()
            {
                AesFileCipher.CompressionStream section;
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;


                // The section is rebuilt on each call, so MachineInfo is refreshed every time
                // these bytes are produced.
                section = BuildSection();

                stream = new MemoryStream();

                writer = new StreamWriter(stream);

                WriteTo(section, writer);

                cipher = new AesFileCipher();

                return (byte[])TransformStream(cipher, stream, true);

            }

            /// <summary>
            /// When IsEnabled is false, the caller gets exactly the ExportDefault bytes. Otherwise
            /// those bytes are combined with the cached key value, and both forms are stored in a
            /// new record.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ExportEncrypted()
            {
                byte[] plain, encrypted;
                AesFileCipher.CompressionStream section;
                AesFileCipher.LicenseRecord record;
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;
                byte[] result;


                if (!IsEnabled)

                    return ExportDefault();

                plain = ExportDefault();

                // CombineNodes takes the cached key value and the already transformed plain bytes.
                // Both the plain and the combined arrays are Base64-encoded below, so the outer
                // record carries the inner output twice.
                encrypted = (byte[])CombineNodes(GetNodeValue(CachedKey), plain);

                section = new AesFileCipher.CompressionStream();

                record = new AesFileCipher.LicenseRecord(ResourceLookup.MessageTable.GetString(19768));

                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19816), EncodeBase64(plain), "");

                SaveSectionValues(record, ResourceLookup.MessageTable.GetString(19846), EncodeBase64(encrypted), "");

                // The wrapping section is serialized and passed through TransformStream, so the
                // inner bytes go through the cipher pipeline a second time inside this outer
                // layer.
                AddEntry(ReadWriterBuffer(section), record);

                stream = new MemoryStream();

                writer = new StreamWriter(stream);

                WriteTo(section, writer);

                cipher = new AesFileCipher();

                result = (byte[])TransformStream(cipher, stream, true);

                // The writer is closed only after TransformStream has produced the result, so the
                // stream stays open while it is read.
                CloseWriter(writer);

                return result;

            }

            /// <summary>
            /// Static counterpart of the export methods for any object. It runs WriteTo into a
            /// MemoryStream and returns the TransformStream output, with no LicenseState fields
            /// involved.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static public byte[] Serialize(object value)
            {
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;


                stream = new MemoryStream();

                writer = new StreamWriter(stream);

                WriteTo(value, writer);

                cipher = new AesFileCipher();

                return (byte[])TransformStream(cipher, stream, true);

            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SaveToFile(string path)
            {
                byte[] data;
                FileStream file;


                data = ExportDefault();

                // The transformed bytes are compressed before writing, so the file holds the
                // compressed form of ExportDefault's output.
                data = CompressBytes(data);

                // FileMode.Create makes a new file or truncates an existing one at this path, so
                // earlier contents are replaced.
                file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);

                WriteBytes(file, data, 0, data.Length);

                CloseStream(file);

            }

        }

    }

}
