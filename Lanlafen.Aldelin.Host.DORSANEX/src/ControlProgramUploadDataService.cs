/*
 * For a batch of uploaded program files, finds existing control programs and subprograms with an
 * active version that share an upload's name, file name or file body. It returns, per upload id, a
 * model holding those program ids and the upload's readable text. Each check can be switched off
 * through the settings; a switched-off check yields an empty dictionary, so the results show no
 * matches for it. The active-version file data for each program kind is loaded once and shared by
 * the file-name and body checks. Body equality is decided by the injected comparer service.
 */
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using DORSANEX.Core.DO;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class ControlProgramUploadDataService(IControlProgramUploadProgramComparerService programComparerService)
        : IControlProgramUploadDataService
    {
        /// <summary>
        /// All work is done synchronously, and the finished result is wrapped in a completed Task.
        /// </summary>
        public Task<IReadOnlyDictionary<Guid, ControlProgramUploadDataModel>> GetDataAsync(IEnumerable<IControlProgramUploadModel> uploadModels, ControlProgramUploadSameDataModelSettings sameDataModelSettings = null)
        {
            var settings = sameDataModelSettings ?? ControlProgramUploadSameDataModelSettings.Default;
            // The input is materialised once, so the several passes below do not enumerate it
            // again.
            var models = uploadModels as IControlProgramUploadModel[] ?? uploadModels.ToArray();
            
            var names = models.Select(m => m.Name).ToArray();
            var fileNames = models.Select(m => m.FileName).ToArray();

            var sameNameForControlProgram = GetControlPrograms(names, settings.CheckSameName);
            // File data is loaded if either the file-name or the body check is on, because both
            // checks read it.
            var controlProgramFileData = GetControlProgramFileData(settings.CheckSameFileName || settings.CheckSameFileBody);
            var sameFileNameProgramForControlProgram = CompareFileNames(fileNames, controlProgramFileData, settings.CheckSameFileName);
            var sameBodyForControlProgram = CompareBodies(models, controlProgramFileData, settings.CheckSameFileBody);

            var sameNameForSubprogram = GetSubprograms(names, settings.CheckSameName);
            var subprogramFileData = GetSubprogramFileData(settings.CheckSameFileName || settings.CheckSameFileBody);
            var sameFileNameProgramForSubprogram = CompareFileNames(fileNames, subprogramFileData, settings.CheckSameFileName);
            var sameBodyForSubprogram = CompareBodies(models, subprogramFileData, settings.CheckSameFileBody);

            // The result is keyed by upload Id, so two uploads with the same Id make ToDictionary
            // throw.
            return Task.FromResult<IReadOnlyDictionary<Guid, ControlProgramUploadDataModel>>(models.Select(model => ToModel(
                model,
                sameNameForControlProgram,
                sameNameForSubprogram,
                sameFileNameProgramForControlProgram,
                sameFileNameProgramForSubprogram,
                sameBodyForControlProgram, sameBodyForSubprogram)).ToDictionary(t => t.Id));
        }

        /// <summary>
        /// Name and file-name matches are looked up by the upload's Name and FileName, and body
        /// matches by its Id. A key with no entry gives an empty sequence rather than null.
        /// </summary>
        private ControlProgramUploadDataModel ToModel(
            IControlProgramUploadModel m,
            Dictionary<string, long[]> sameNameForControlProgram,
            Dictionary<string, long[]> sameNameForSubprogram,
            Dictionary<string, long[]> sameFileNameProgramForControlProgram,
            Dictionary<string, long[]> sameFileNameProgramForSubprogram,
            Dictionary<Guid, long[]> sameBodyForControlProgram,
            Dictionary<Guid, long[]> sameBodyForSubprogram)
        {
            var result = new ControlProgramUploadDataModel
            {
                Id = m.Id,
                ProgramText = DorsanexFileManager.GetHumanReadableText(m.InModel.ProgramData, m.FileFormat),
                SameNameModel = new ControlProgramUploadSameDataModel
                {
                    ControlPrograms = sameNameForControlProgram.GetValueOrEmptyArray(m.Name),
                    Subprograms = sameNameForSubprogram.GetValueOrEmptyArray(m.Name),
                },
                SameFileNameModel = new ControlProgramUploadSameDataModel
                {
                    ControlPrograms = sameFileNameProgramForControlProgram.GetValueOrEmptyArray(m.FileName),
                    Subprograms = sameFileNameProgramForSubprogram.GetValueOrEmptyArray(m.FileName),
                },
                SameFileBodyModel = new ControlProgramUploadSameDataModel
                {
                    ControlPrograms = sameBodyForControlProgram.GetValueOrEmptyArray(m.Id),
                    Subprograms = sameBodyForSubprogram.GetValueOrEmptyArray(m.Id),
                },
            };

            return result;
        }

        /// <summary>
        /// Control programs with an active version whose name is one of the uploaded names, by name.
        /// </summary>
        private Dictionary<string, long[]> GetControlPrograms(string[] names, bool needCheck)
        {
            if (!needCheck)
                return new Dictionary<string, long[]>();

            // Distinct runs in memory on the anonymous id/name pairs, so several active versions
            // of one program count once. Different programs with the same name together fill that
            // name's array.
            return Query.All<VersionOfControlProgram>()
                .Where(v => v.VersionStatus == Status.Active && names.Contains(v.ControlProgram.Name))
                .Select(v => new { v.ControlProgram.Id, v.ControlProgram.Name })
                .AsEnumerable()
                .Distinct()
                .ToLookup(t => t.Name)
                .ToDictionary(t => t.Key, l => l.Select(e => e.Id).ToArray());
        }

        /// <summary>
        /// Subprograms with an active version whose name is one of the uploaded names, by name.
        /// </summary>
        private Dictionary<string, long[]> GetSubprograms(string[] names, bool needCheck)
        {
            if (!needCheck)
                return new Dictionary<string, long[]>();

            // Same grouping as for control programs, but over subprogram versions and subprogram
            // names.
            return Query.All<SubprogramVersion>()
                .Where(v => v.VersionStatus == Status.Active && names.Contains(v.Subprogram.Name))
                .Select(v => new { v.Subprogram.Id, v.Subprogram.Name })
                .AsEnumerable()
                .Distinct()
                .ToLookup(t => t.Name)
                .ToDictionary(t => t.Key, l => l.Select(e => e.Id).ToArray());
        }

        private FileData[] GetControlProgramFileData(bool needCheck)
        {
            if (!needCheck)
                return Array.Empty<FileData>();

            // Each entry carries the owning program's id, not the version's, so matches report
            // program ids.
            return Query.All<VersionOfControlProgram>()
                .Where(v => v.VersionStatus == Status.Active)
                .Select(x => new FileData(x.ControlProgram.Id, x.FileName, x.File, x.FileFormat))
                .ToArray();
        }

        private FileData[] GetSubprogramFileData(bool needCheck)
        {
            if (!needCheck)
                return Array.Empty<FileData>();

            return Query.All<SubprogramVersion>()
                .Where(v => v.VersionStatus == Status.Active)
                .Select(x => new FileData(x.Subprogram.Id, x.FileName, x.File, x.FileFormat))
                .ToArray();
        }

        /// <summary>
        /// Keeps the versions whose stored file name equals any uploaded file name under
        /// FileNameHelper.Equals, and groups their program ids by the stored file name.
        /// </summary>
        private Dictionary<string, long[]> CompareFileNames(string[] fileNames, FileData[] versions, bool needCheck)
        {
            if (!needCheck)
                return new Dictionary<string, long[]>();

            return versions
                .Where(v => fileNames.Any(fileName => FileNameHelper.Equals(v.FileName, fileName)))
                .ToLookup(t => t.FileName)
                .ToDictionary(t => t.Key, l => l.Select(e => e.Id).ToArray());
        }

        /// <summary>
        /// Only uploads with at least one match get an entry. If upload A matches programs 5 and 9
        /// and upload B matches none, the result is {A: [5, 9]}, and ToModel gives B an empty list.
        /// </summary>
        private Dictionary<Guid, long[]> CompareBodies(IControlProgramUploadModel[] models, FileData[] data, bool needCheck)
        {
            var sameBodyForControlProgram = new Dictionary<Guid, long[]>();
            if (!needCheck)
                return sameBodyForControlProgram;

            foreach (var m in models)
            {
                // ToArray runs the lazy iterator once, so the comparer is called once per stored
                // file for this upload.
                var sameBodies = GetSameBodies(m, data).ToArray();
                if (sameBodies.Any())
                    sameBodyForControlProgram[m.Id] = sameBodies;
            }

            return sameBodyForControlProgram;
        }

        private IEnumerable<long> GetSameBodies(IControlProgramUploadModel model, FileData[] data)
        {
            // The upload's data, format and hash are wrapped once per upload and compared against
            // every stored file.
            var dtoData = new DownloadProgramDataDto(model.InModel.ProgramData, model.FileFormat, model.Hash);
            foreach (var file in data)
            {
                if (HasSameBody(file.File, file.FileFormat, dtoData))
                    yield return file.Id;
            }
        }

        private bool HasSameBody(File file, FileFormat fileFormat, IProgramDataOwner data)
        {
            return programComparerService.IsSameFileBody(file, fileFormat, data);
        }
    }

    /// <summary>
    /// An active version reduced to what the comparisons need: the owning program id, file name,
    /// file content and format.
    /// </summary>
    class FileData
    {
        public FileData(long id, string fileName, File file, FileFormat fileFormat)
        {
            Id = id;
            File = file;
            FileName = fileName;
            FileFormat = fileFormat;
        }

        public long Id { get; }
        public File File { get; }
        public string FileName { get; }
        public FileFormat FileFormat { get; }
    }

    static class ControlProgramUploadDataServiceExtensions
    {
        /// <summary>
        /// GetValueOrDefault gives null for a missing key, and that is replaced by an empty
        /// sequence.
        /// </summary>
        public static IEnumerable<long> GetValueOrEmptyArray<T>(this Dictionary<T, long[]> dictionary, T key) =>
            dictionary.GetValueOrDefault(key) ?? Enumerable.Empty<long>();
    }
}
