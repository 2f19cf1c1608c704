/*
 * Serves control program versions. Each operation loads entities by id through dbContext.Session,
 * changes them where asked, and returns them mapped to ControlProgramVersionViewModel by
 * entityMapper. GetActiveVersions instead builds an unexecuted query of id and name pairs over all
 * Active versions.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;

using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramVersionService : IControlProgramVersionService
    {
        #region Private fields

        private readonly IDatabaseContext dbContext;
        private readonly IMapperBase<VersionOfControlProgram, ControlProgramVersionViewModel> entityMapper;

        #endregion

        #region .ctor

        public ControlProgramVersionService(IDatabaseContext dbContext,
            IMapperBase<VersionOfControlProgram, ControlProgramVersionViewModel> entityMapper)
        {
            this.dbContext = dbContext;
            this.entityMapper = entityMapper;
        }

        #endregion

        #region Implementation of IControlProgramVersionService

        /// <summary>
        /// Uses the static Query rather than dbContext.Session. The query runs only when the caller
        /// enumerates it.
        /// </summary>
        public IQueryable<IdNameModel> GetActiveVersions()
        {
            return Query.All<VersionOfControlProgram>()
                .Where(v => v.VersionStatus == Status.Active)
                .Select(v => new IdNameModel
                {
                    Id = v.Id,
                    Name = v.Name
                });
        }

        /// <summary>
        /// The new version is only created against the loaded program and mapped; none of its
        /// fields are set here.
        /// </summary>
        public ControlProgramVersionViewModel AddNewVersion(long programId)
        {
            var controlProgram = dbContext.Session.Query.Single<ReferenceBookOfControlPrograms>(programId);
            var versionEntity = new VersionOfControlProgram(controlProgram);
            return entityMapper.Map(versionEntity);
        }

        public ControlProgramVersionViewModel CloneVersion(long versionId)
        {
            // The result of GetVersionClone is cast back to VersionOfControlProgram before
            // mapping.
            var version = (VersionOfControlProgram)dbContext.Session.Query.Single<VersionOfControlProgram>(versionId).GetVersionClone();
            return entityMapper.Map(version);
        }

        public ControlProgramVersionViewModel ActivateVersion(long versionId)
        {
            var version = dbContext.Session.Query.Single<VersionOfControlProgram>(versionId);
            // Only this version's status changes. Other active versions of the program are left as
            // they are, unlike in the upload save path.
            version.SetVersionStatus(Status.Active);
            return entityMapper.Map(version);
        }

        public ControlProgramVersionViewModel DeactivateVersion(long versionId)
        {
            var version = dbContext.Session.Query.Single<VersionOfControlProgram>(versionId);
            version.SetVersionStatus(Status.NotActive);
            return entityMapper.Map(version);
        }

        public ControlProgramVersionViewModel[] GetVersions(long programId)
        {
            var dbControlProgram = dbContext.Session.Query.Single<ReferenceBookOfControlPrograms>(programId);
            // Every version is mapped, whatever its status.
            var versions = dbControlProgram.Versions.ToArray();
            var results = versions.Select(entityMapper.Map).ToArray();
            return results;
        }

        #endregion
    }
}
