/*
 * Saves the loader's state to a file, either as text built by BuildReport or as the bytes from
 * ToByteArray. Before writing, six string properties are captured. Each non-empty one is then
 * replaced by the GetRelativePath result for the target path. After writing, all six are assigned
 * back, so the object ends as it began, except that ActivationToken stays trimmed.
 */
using System;
using System.IO;
using System.Management;
using System.ServiceModel;
namespace Licensing
{
    internal sealed partial class LicenseLoader
    {
        internal sealed partial class Loader
        {
            /// <summary>
            /// binary picks the format: false passes the report from BuildReport(false, false) to
            /// SetContainerName with path, and true creates or overwrites path with the serialized
            /// bytes.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void WriteFile(string path, bool binary)
            {
                string savedBuffer;
                string savedCompanyName = null;
                string savedCustomerName = null;
                string savedBackupPath = null;
                string savedBackup = null;
                string savedActivationToken = null;
                byte[] data = new byte[0];
                FileStream stream = null;

                savedBuffer = (string) Buffer;
                savedCustomerName = (string) CustomerName;
                savedCompanyName = (string) CompanyName;
                savedBackupPath = (string) BackupPath;
                savedBackup = (string) Backup;
                // Trimming comes before the snapshot, so the trimmed token, not the original, is
                // what gets restored at the end.
                ActivationToken = TrimText(ActivationToken);
                savedActivationToken = (string) ActivationToken;

                // Values whose GetTextLength is zero are left unchanged; only the others are
                // rewritten against path.
                if (GetTextLength(Buffer) > 0)
                {
                    Buffer = GetRelativePath(path, (string) Buffer);
                }

                if (GetTextLength(CustomerName) > 0)
                {
                    CustomerName = GetRelativePath(path, (string) CustomerName);
                }

                if (GetTextLength(CompanyName) > 0)
                {
                    CompanyName = GetRelativePath(path, (string) CompanyName);
                }

                if (GetTextLength(BackupPath) > 0)
                {
                    BackupPath = GetRelativePath(path, (string) BackupPath);
                }

                if (GetTextLength(ActivationToken) > 0)
                {
                    ActivationToken = GetRelativePath(path, (string) ActivationToken);
                }

                if (GetTextLength(Backup) > 0)
                {
                    Backup = GetRelativePath(path, (string) Backup);
                }

                if (!binary)
                {
                    SetContainerName(BuildReport(false, false), path);
                }
                else
                {
                    data = ToByteArray();
                    // FileMode.Create truncates an existing file, so old content longer than the
                    // new data does not remain at its end.
                    stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                    WriteBytes(stream, data, 0, data.Length);
                    CloseStream(stream);
                }

                // Assigns the captured values back, so the rewritten forms exist only while the
                // file is written.
                Buffer = savedBuffer;
                CustomerName = savedCustomerName;
                Backup = savedBackup;
                ActivationToken = savedActivationToken;
                CompanyName = savedCompanyName;
                BackupPath = savedBackupPath;
            }
        }
    }
}
