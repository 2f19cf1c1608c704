/*
 * Handles a single subprogram version: listing active versions, switching status, cloning, storing
 * and reading its program file, and finding the control programs that use its subprogram. Program
 * text is converted to bytes by DorsanexFileManager using the version's file format. The bytes
 * then go to the file overload of UploadProgram, which attaches a new File and removes the
 * previous one. Reading goes the other way, through TryGetProgram and GetProgramText.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Repository;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SubprogramVersionService : ISubprogramVersionService
    {
        private readonly IRepository<SubprogramToControlProgramVersionLink> subprogramLinkRepository;
        private readonly IControlProgramService controlProgramService;
        private readonly IMapperBase<SubprogramVersion, SubprogramVersionViewModel> entityMapper;
        private readonly IDatabaseContext dbContext;

        /// <summary>
        /// Returns a deferred query, so callers can compose further filters before it runs.
        /// </summary>
        public IQueryable<IdNameModel> GetActiveVersions()
        {
            return Query.All<SubprogramVersion>()
                .Where(v => v.VersionStatus == Status.Active)
                .Select(v => new IdNameModel
                {
                    Id = v.Id,
                    Name = v.Name
                });
        }

        public SubprogramVersionViewModel Activate(long versionId)
        {
            var version = dbContext.Session.Query.Single<SubprogramVersion>(versionId);
            version.SetVersionStatus(Status.Active);
            return this.entityMapper.Map(version);
        }

        public SubprogramVersionViewModel Clone(long versionId)
        {
            var oldVersion = dbContext.Session.Query.Single<SubprogramVersion>(versionId);
            // The clone comes back as a base type and is cast; mapping reads the clone, not the
            // source version.
            var newVersion = (SubprogramVersion)oldVersion.GetVersionClone();
            return this.entityMapper.Map(newVersion);
        }

        public SubprogramVersionViewModel Deactivate(long versionId)
        {
            var version = dbContext.Session.Query.Single<SubprogramVersion>(versionId);
            version.SetVersionStatus(Status.NotActive);
            return this.entityMapper.Map(version);
        }

        public bool TryGetProgram(long versionId, out FileModel file)
        {
            file = null;
            // FirstOrDefault lets an unknown id return false instead of failing. A version without
            // a file also returns false, with file left null.
            var version = dbContext.Session.Query.All<SubprogramVersion>().FirstOrDefault(x => x.Id == versionId);
            if (version == null)
                return false;
            if (version.File == null)
                return false;

            file = new FileModel(version.FileName, version.File.Data);
            return true;
        }

        public string GetProgramText(long versionId)
        {
            // Null means there is no such version or no attached file.
            if (!TryGetProgram(versionId, out var file))
                return null;

            return DorsanexFileManager.GetHumanReadableText(file.ProgramData, file.FileFormat);
        }

        public void UploadProgram(long versionId, string programText)
        {
            var version = dbContext.Session.Query.Single<SubprogramVersion>(versionId);
            // The text is encoded with the version's stored file format, and the resulting file
            // keeps the version's own file name.
            var programData = DorsanexFileManager.GetBinaryData(programText, version.FileFormat);
            UploadProgram(versionId, new FileModel(version.FileName, programData) { LastModified = DateTimeOffset.Now});
        }

        public void UploadProgram(long versionId, FileModel file)
        {
            var version = dbContext.Session.Query.Single<SubprogramVersion>(versionId);
            var oldFile = version.File;
            // The new file is attached before the old one is removed, so the version never points
            // at a removed file; with no previous file, nothing is removed.
            version.File = new File(file.FileName, file.ProgramData);
            oldFile?.Remove();

            // An existing file name on the version wins; the uploaded name is used only when the
            // version has none.
            if (string.IsNullOrEmpty(version.FileName))
                version.FileName = file.FileName;
        }

        public void RemoveProgram(long versionId)
        {
            var version = dbContext.Session.Query.Single<SubprogramVersion>(versionId);
            var file = version.File;
            // Does nothing when the version has no file.
            file?.Remove();
        }

        public SubprogramVersionUseCase[] GetUseCases(long key)
        {
            return subprogramLinkRepository
                .Get()
                .ToArray()
                .Where(x => x.Subprogram.Versions.Any(version => version.Id == key))
                .Select(x => new SubprogramVersionUseCase
                {
                    ControlProgramId = x.VersionOfControlProgram.ControlProgram.Id,
                    ControlProgramVersionId = x.VersionOfControlProgram.Id,
                    ControlProgramVersion = x.VersionOfControlProgram.Name,
                    WorkCenters = x.VersionOfControlProgram.ControlProgram.LinkedWorkcenters
                        .ToArray()
                        .Select(link => controlProgramService.MapWorkCenterLinkToWorkCenterDto(link))
                        .ToArray()
                })
                .ToArray();
        }

        public SubprogramVersionService(
            IRepository<SubprogramToControlProgramVersionLink> subprogramLinkRepository,
            IControlProgramService controlProgramService,
            IMapperBase<SubprogramVersion, SubprogramVersionViewModel> entityMapper,
            IDatabaseContext dbContext)
        {
            this.subprogramLinkRepository = subprogramLinkRepository;
            this.controlProgramService = controlProgramService;
            this.entityMapper = entityMapper;
            this.dbContext = dbContext;
        }
    }
}
