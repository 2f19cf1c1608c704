/*
 * Decides whether an uploaded file has the same program body as an existing program's data. A null
 * file gives false, while null program data throws. The null and hash checks settle most cases
 * cheaply. Only when the hashes match are both bodies turned into readable text, each in its own
 * format, and diffed with whitespace-only differences ignored.
 */
using System;
using System.Linq;

using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.FileManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramUploadProgramComparerService
        : IControlProgramUploadProgramComparerService
    {
        #region Implementation of IControlProgramUploadProgramComparerService

        public bool IsSameFileBody(File file, FileFormat fileFormat, IProgramDataOwner downloadProgramData)
        {
            if (file == null)
            {
                return false;
            }

            if (downloadProgramData == null)
            {
                throw new ArgumentNullException(nameof(downloadProgramData));
            }

            if (file.Data == null && downloadProgramData.Data == null)
            {
                return true;
            }

            if (file.Hash != downloadProgramData.Hash)
            {
                return false;
            }

            var value1 = DorsanexFileManager.GetHumanReadableText(file.Data, fileFormat);
            var value2 = DorsanexFileManager.GetHumanReadableText(downloadProgramData.Data, downloadProgramData.Format);
            // Only non-equal diff pieces that contain visible text are counted. For example, "G01
            // X1" against "G01  X1" yields a single whitespace insertion, which is ignored, so the
            // bodies count as the same.
            var diffCount = new DiffMatchPatch().DiffMain(value1, value2, true)
                .Count(x => x.operation != Operation.EQUAL &&
                            !string.IsNullOrWhiteSpace(x.text));
            return diffCount == 0;
        }

        #endregion
    }
}
