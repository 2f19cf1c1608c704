using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace App.Cryptography.Rsa
{
    internal sealed partial class CipherHelper
    {
        internal sealed partial class LicenseState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public CipherHelper.CompressionStream BuildLicenseReport()
            {
                CipherHelper.CompressionStream report = new CipherHelper.CompressionStream();
                CipherHelper.ErrorLog section = new CipherHelper.ErrorLog(StringTables.Strings.kmTxmOUCTJ(18004));

                string keyText = "";
                // The key bytes are rendered one at a time and appended in order. Each pass builds
                // a new string, so the cost grows with the square of the key length.
                for (int i = 0; i < ((Array)tQG7d6q9qfiXcK9wBhT(EncryptionKey)).Length; i++)
                {
                    keyText = (string)GNoZPqquZ90cDcrK8gB(keyText, ((byte[])tQG7d6q9qfiXcK9wBhT(EncryptionKey))[i].ToString(StringTables.Strings.kmTxmOUCTJ(18040)));
                }
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18048), keyText, "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18070), IsDemo.ToString(), "");

                // Year, month and day are each formatted with their own format string before being
                // combined into one value.
                string year = Fr2StLmefQ.Year.ToString(StringTables.Strings.kmTxmOUCTJ(18172));
                string month = Fr2StLmefQ.Month.ToString(StringTables.Strings.kmTxmOUCTJ(18180));
                string day = Fr2StLmefQ.Day.ToString(StringTables.Strings.kmTxmOUCTJ(18188));
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18112), nSloyXAH5fVjqsc45t0(year, month, day), "");

                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18196), IsPerpetual.ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18246), IsAutoRenew.ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18284), IsExpired.ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18322), IsQuotaExceeded.ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18364), IsGraceActive.ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18402), IsExpired2.ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18456), ((object)EvaluationMode2).ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18506), SeatCount.ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18556), IsHighlighted.ToString(), "");

                // IconData is reassigned on every call, so building a report also changes the
                // object's state, not just its output.
                IconData = new CipherHelper.ComputerInfoProvider().GetKeyBytes();
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18618), iYuYGoAIY2m8S3yNRj1(IconData), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18666), IsDirtyCache.ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18738), IsBlocked.ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18818), wBOSS7y8wO.ToString(), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18866), GraceDays.ToString(), "");

                MemoryStream memoryStream = new MemoryStream();
                StreamWriter streamWriter = new StreamWriter((Stream)memoryStream);
                nwW4FIA5oUhH2ErPtwP(Logger, streamWriter);
                byte[] loggerBytes = (byte[])v4eqpbAQKsWWG4ZeZiI(memoryStream);
                string loggerText = "";
                // The serialized Logger bytes are rendered as text one byte at a time, in the same
                // per-byte way as the key above.
                for (int i = 0; i < loggerBytes.Length; i++)
                {
                    loggerText = (string)GNoZPqquZ90cDcrK8gB(loggerText, loggerBytes[i].ToString(StringTables.Strings.kmTxmOUCTJ(18924)));
                }
                // The writer and stream are released only after the bytes have been read out of
                // memoryStream.
                UCOl1DApJ69GxS1ZqHQ(streamWriter);
                Vkn6USAlQmut1aEo7KN(memoryStream);
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18932), loggerText, "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(18972), Banner, "");

                string entries = "";
                // Entries are added in the order the ErrorLog enumerator yields them. An empty log
                // still produces an entry, whose value is the empty string after the final
                // replacement below.
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)SY9QaCqSqMbeCHN9FkE(ErrorLog);
                while (ALv6i5Ate2NNodsK5OP(enumerator))
                {
                    string[] parts = new string[5];
                    parts[0] = entries;
                    // The key and the value each go through two replacement passes before they are
                    // joined, so the text between them stays unambiguous.
                    parts[1] = (string)lsf5D8AKGMsD5espoRO(lsf5D8AKGMsD5espoRO(a9xDOOqz4F1I40TFhlS(enumerator).ToString(), StringTables.Strings.kmTxmOUCTJ(19016), StringTables.Strings.kmTxmOUCTJ(19022)), StringTables.Strings.kmTxmOUCTJ(19038), StringTables.Strings.kmTxmOUCTJ(19044));
                    parts[2] = StringTables.Strings.kmTxmOUCTJ(19060);
                    parts[3] = (string)lsf5D8AKGMsD5espoRO(lsf5D8AKGMsD5espoRO(HpwWUkAMi409H3Ug46n(enumerator).ToString(), StringTables.Strings.kmTxmOUCTJ(19066), StringTables.Strings.kmTxmOUCTJ(19072)), StringTables.Strings.kmTxmOUCTJ(19088), StringTables.Strings.kmTxmOUCTJ(19094));
                    parts[4] = StringTables.Strings.kmTxmOUCTJ(19110);
                    // Each pass rebuilds the whole accumulated string from five parts, so earlier
                    // entries always come first.
                    entries = (string)f73J6OAYidwpJcKJMjO(parts);
                }
                // One more replacement runs over the whole joined text after every entry has been
                // added.
                entries = (string)lsf5D8AKGMsD5espoRO(entries, StringTables.Strings.kmTxmOUCTJ(19116), StringTables.Strings.kmTxmOUCTJ(19122));
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(19128), entries, "");

                // The section is attached to the report only after all of its entries are set.
                Q9nlwoA7cV8Twp2AaaC(yaKkkjAf7XFJf6nwYji(report), section);
                return report;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ExportPlainReport()
            {
                // The two flags passed to BuildSummary are the only difference between this method
                // and the next two exports.
                CipherHelper.CompressionStream input = BuildSummary(false, false);
                MemoryStream memoryStream = new MemoryStream();
                StreamWriter streamWriter = new StreamWriter((Stream)memoryStream);
                nwW4FIA5oUhH2ErPtwP(input, streamWriter);
                CipherHelper instance = new CipherHelper();
                return (byte[])X2idOwAsdOU7Sy9UedU(instance, memoryStream, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ExportSignedReport()
            {
                CipherHelper.CompressionStream input = BuildSummary(true, false);
                MemoryStream memoryStream = new MemoryStream();
                StreamWriter streamWriter = new StreamWriter((Stream)memoryStream);
                nwW4FIA5oUhH2ErPtwP(input, streamWriter);
                CipherHelper instance = new CipherHelper();
                return (byte[])X2idOwAsdOU7Sy9UedU(instance, memoryStream, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ExportCompressedReport()
            {
                CipherHelper.CompressionStream input = BuildSummary(false, true);
                MemoryStream memoryStream = new MemoryStream();
                StreamWriter streamWriter = new StreamWriter((Stream)memoryStream);
                nwW4FIA5oUhH2ErPtwP(input, streamWriter);
                CipherHelper instance = new CipherHelper();
                return (byte[])X2idOwAsdOU7Sy9UedU(instance, memoryStream, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] CreateReportBytes()
            {
                // This serializes the full license report rather than the summary, and both
                // ExportProtectedReport and SaveReportToFile build on it.
                CipherHelper.CompressionStream input = BuildLicenseReport();
                MemoryStream memoryStream = new MemoryStream();
                StreamWriter streamWriter = new StreamWriter((Stream)memoryStream);
                nwW4FIA5oUhH2ErPtwP(input, streamWriter);
                CipherHelper instance = new CipherHelper();
                return (byte[])X2idOwAsdOU7Sy9UedU(instance, memoryStream, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] ExportProtectedReport()
            {
                // When IsComplete is false, the caller gets the bare report bytes with no
                // container around them, so readers must handle both shapes.
                if (!IsComplete)
                {
                    return CreateReportBytes();
                }

                byte[] reportBytes = CreateReportBytes();
                // Reached only when IsComplete is true. The entry holds the report encrypted with
                // EncryptionKey, and the unencrypted report bytes are stored beside it in the same
                // section.
                byte[] encrypted = (byte[])pYOrjfADFgyy8NuedYd(tOkoCjqVvHVTpvH3mCY(EncryptionKey), reportBytes);
                CipherHelper.CompressionStream container = new CipherHelper.CompressionStream();
                CipherHelper.ErrorLog section = new CipherHelper.ErrorLog(StringTables.Strings.kmTxmOUCTJ(19186));
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(19234), iYuYGoAIY2m8S3yNRj1(reportBytes), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(19264), iYuYGoAIY2m8S3yNRj1(encrypted), "");
                Q9nlwoA7cV8Twp2AaaC(yaKkkjAf7XFJf6nwYji(container), section);

                MemoryStream memoryStream = new MemoryStream();
                StreamWriter streamWriter = new StreamWriter((Stream)memoryStream);
                nwW4FIA5oUhH2ErPtwP(container, streamWriter);
                CipherHelper instance = new CipherHelper();
                byte[] result = (byte[])X2idOwAsdOU7Sy9UedU(instance, memoryStream, true);
                UCOl1DApJ69GxS1ZqHQ(streamWriter);
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] EncodeObjectPayload(object serializableObject)
            {
                MemoryStream memoryStream = new MemoryStream();
                StreamWriter streamWriter = new StreamWriter((Stream)memoryStream);
                nwW4FIA5oUhH2ErPtwP(serializableObject, streamWriter);
                CipherHelper instance = new CipherHelper();
                return (byte[])X2idOwAsdOU7Sy9UedU(instance, memoryStream, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SaveReportToFile(string fileName)
            {
                byte[] container = CreateReportBytes();
                // The report is wrapped with MachineId before it is written, so the file carries
                // the same payload that CreateReportBytes returns plus that wrapper.
                container = CompressBytes2(container);
                // FileMode.Create truncates any existing file at fileName, so an earlier report
                // there is replaced, never appended to.
                FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                E7oMuwAwfkKSBWrLN2i(fileStream, container, 0, container.Length);
                Vkn6USAlQmut1aEo7KN(fileStream);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] CompressBytes2(byte[] preSigned)
            {
                CipherHelper.CompressionStream container = new CipherHelper.CompressionStream();
                CipherHelper.ErrorLog section = new CipherHelper.ErrorLog(StringTables.Strings.kmTxmOUCTJ(19302));
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(19350), iYuYGoAIY2m8S3yNRj1(preSigned), "");
                JiA4CtqFmaBTUryPHGY(section, StringTables.Strings.kmTxmOUCTJ(19380), iYuYGoAIY2m8S3yNRj1(MachineId), "");
                Q9nlwoA7cV8Twp2AaaC(yaKkkjAf7XFJf6nwYji(container), section);

                MemoryStream memoryStream = new MemoryStream();
                StreamWriter streamWriter = new StreamWriter((Stream)memoryStream);
                nwW4FIA5oUhH2ErPtwP(container, streamWriter);
                CipherHelper instance = new CipherHelper();
                // This is the only export path that passes false as the last argument; every other
                // path in this class passes true.
                return (byte[])X2idOwAsdOU7Sy9UedU(instance, memoryStream, false);
            }
        }
    }
}
