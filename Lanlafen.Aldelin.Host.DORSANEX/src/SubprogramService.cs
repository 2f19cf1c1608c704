/*
 * Serves subprogram reference-book operations: version listing and creation, use-case lookup,
 * short info for a parameters-set link, grid paging, bulk deletion, and bulk version activation or
 * deactivation. Entities come from the injected database context session or from the static Query
 * and Session API, and the injected mappers turn them into view models. Both bulk status methods
 * pass a callback to ChangeVersionStatus, which loads the requested subprograms once and sorts
 * them into handled and skipped lists by the callback's result.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Repository;
using DORSANEX.Core.DO.Repository;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SubprogramService : ISubprogramService
    {
        /// <summary>
        /// Source of subprogram-to-control-program-version links, read only by GetUseCases.
        /// </summary>
        private readonly IRepository<SubprogramToControlProgramVersionLink> subprogramLinkRepository;
        private readonly IControlProgramService controlProgramService;
        private readonly IMapperBase<ReferenceBookOfSubprograms, SubprogramViewModel> subprogramMapper;
        private readonly IMapperBase<SubprogramVersion, SubprogramVersionViewModel> subprogramVersionMapper;
        private readonly IDatabaseContext dbContext;

        public SubprogramVersionViewModel[] GetVersions(long subprogramId)
        {
            // Versions are copied to an array, then each is mapped in collection order.
            return dbContext.Session.Query.Single<ReferenceBookOfSubprograms>(subprogramId).Versions.ToArray()
                .Select(subprogramVersionMapper.Map)
                .ToArray();
        }

        public SubprogramVersionViewModel AddNewVersion(long subprogramId)
        {
            // The new version is built from the parent subprogram loaded by id and mapped straight
            // back; no number or file is set here.
            var newVersion = new SubprogramVersion(dbContext.Session.Query.Single<ReferenceBookOfSubprograms>(subprogramId));
            return subprogramVersionMapper.Map(newVersion);
        }

        public SubprogramUseCase[] GetUseCases(long key)
        {
            // All links are loaded with ToArray before filtering, so matching and navigation run
            // in memory. Each matching link gives one use case, so two linked versions of one
            // control program give two entries.
            return subprogramLinkRepository
                .Get()
                .ToArray()
                .Where(x => x.Subprogram.Id == key)
                .Select(x => new SubprogramUseCase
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

        public SubprogramShortModel GetSubprogramInfo(long subprogramToParametersSetLinkId)
        {
            // Left-joins the link's subprogram to its active versions, so the name comes back even
            // when no version is active. Single expects exactly one row: an unknown link id gives
            // none, and two active versions give two.
            return Query.All<SubprogramToParametersSetLink>()
                .Where(x => x.Id == subprogramToParametersSetLinkId)
                .LeftJoin(Query.All<SubprogramVersion>().Where(version => version.VersionStatus == Status.Active), 
                    left => left.SubprogramLink.Subprogram, right => right.Subprogram,
                    (left, right) => new
                    {
                        Id = left.SubprogramLink.Subprogram.Id,
                        Name = left.SubprogramLink.Subprogram.Name,
                        FileName = right.FileName,
                    })
                .Select(item => new SubprogramShortModel
                {
                    Id = item.Id,
                    Name = item.Name,
                    ProgramFileName = item.FileName,
                })
                .Single();
        }

        public GridRequestResult<SubprogramViewModel> GetGrid(GridRequestOptions gridOptions)
        {
            var query = subprogramMapper.MapQuery(dbContext.Session.Query.All<ReferenceBookOfSubprograms>());
            // Grid sorting, filtering and paging run over the mapped query, with property names
            // converted by the camel-case renamer.
            var result = query.ToGridRequestResult(gridOptions, GridRequestProcessor.CamelCaseRenamer, null);
            return result;
        }

        public void BulkDelete(long[] subprogramIds)
        {
            // Unknown ids are ignored; an empty array removes nothing.
            var subprograms = Query.All<ReferenceBookOfSubprograms>().Where(subprogram => subprogramIds.Contains(subprogram.Id));
            Session.Current.Remove(subprograms);
        }

        /// <summary>
        /// Makes the newest version of each subprogram the active one. A subprogram that already has an
        /// active version, or has no version, is skipped.
        /// </summary>
        public VersionStatusChangeResult BulkActivate(long[] subprogramIds)
        {
            return ChangeVersionStatus(subprogramIds, subprogram =>
            {
                var versions = subprogram.Versions.ToArray();
                // Example: versions 1, 2 and 3, none active, lead to version 3 being activated.
                var newest = versions.OrderByDescending(version => version.VersionNumber).FirstOrDefault();
                // The active check spans every version, so an active version 1 also blocks
                // activating version 3.
                if (newest == null || versions.Any(version => version.VersionStatus == Status.Active))
                    return false;

                newest.SetVersionStatus(Status.Active);
                return true;
            });
        }

        /// <summary>
        /// Deactivates the active version of each subprogram; a subprogram with none active is skipped.
        /// </summary>
        public VersionStatusChangeResult BulkDeactivate(long[] subprogramIds)
        {
            return ChangeVersionStatus(subprogramIds, subprogram =>
            {
                // Every active version is switched off; the callback reports success when at least
                // one was changed.
                var activeVersions = subprogram.Versions.Where(version => version.VersionStatus == Status.Active).ToArray();
                foreach (var version in activeVersions)
                    version.SetVersionStatus(Status.NotActive);
                return activeVersions.Length > 0;
            });
        }

        private VersionStatusChangeResult ChangeVersionStatus(long[] subprogramIds, Func<ReferenceBookOfSubprograms, bool> change)
        {
            var handled = new List<IdNameModel>();
            var skipped = new List<IdNameModel>();
            // Subprograms are materialized before the callbacks change them. Each lands in exactly
            // one list, and unknown ids appear in neither: ids 1, 2 and 99, with 99 unknown, give
            // two entries, and a repeated id still gives one.
            foreach (var subprogram in dbContext.Session.Query.All<ReferenceBookOfSubprograms>().Where(subprogram => subprogramIds.Contains(subprogram.Id)).ToArray())
            {
                (change(subprogram) ? handled : skipped).Add(new IdNameModel(subprogram.Id, subprogram.Name));
            }

            return new VersionStatusChangeResult { Handled = handled.ToArray(), Skipped = skipped.ToArray() };
        }

        public SubprogramService(
            IRepository<SubprogramToControlProgramVersionLink> subprogramLinkRepository,
            IControlProgramService controlProgramService,
            IMapperBase<ReferenceBookOfSubprograms, SubprogramViewModel> subprogramMapper,
            IMapperBase<SubprogramVersion, SubprogramVersionViewModel> subprogramVersionMapper,
            IDatabaseContext dbContext)
        {
            this.subprogramLinkRepository = subprogramLinkRepository;
            this.controlProgramService = controlProgramService;
            this.subprogramMapper = subprogramMapper;
            this.subprogramVersionMapper = subprogramVersionMapper;
            this.dbContext = dbContext;
        }
    }
}
