/*
 * Finds stored control program versions by a program name on a piece of equipment, by program
 * text, or by file name, and pairs each with a product version when one can be settled. The name
 * lookup goes through the suitable-programs cache and reloads the main entry's records by id. The
 * text and file-name lookups load stored versions into memory and filter them there. They then ask
 * the production data service for candidate product versions and attach one only when exactly one
 * comes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramAnalyticService
    {
        private readonly IProgramCompareService programComparerService;
        private readonly IProductionDataService productionDataService;
        private readonly SuitableProductProgramTechnologyCache suitableControlProgramsCache;
        public ControlProgramWithProductModel GetControlProgram(long equipmentId, string programName)
        {
            // Only the Main entry of the cache result is read; when its product version or control
            // program version reference is null, that part of the model is null instead of being
            // reloaded.
            var info = suitableControlProgramsCache.GetSuitableProductAndControlProgramInfos(equipmentId, 1,
                programName);
            var productVersion = info.Main.ProductVersion != null
                ? Query.Single<ProductVersion>(info.Main.ProductVersion.Id)
                : null;
            return new ControlProgramWithProductModel(info.Main.VersionOfControlProgram != null
                ? Query.Single<VersionOfControlProgram>(info.Main.VersionOfControlProgram.VersionId) : null, productVersion);
        }

        public IEnumerable<ControlProgramWithProductModel> GetControlProgramsByFileBody(IProgramDataOwner data)
        {
            var result = new List<ControlProgramWithProductModel>();
            // Versions without a stored file are dropped in the query, and ToArray loads the rest
            // so each one is compared in memory. A version matches when its text equals the given
            // data or differs only insignificantly.
            var items = Query.All<VersionOfControlProgram>()
                .Where(vp => vp.File != null)
                .ToArray()
                .Where(programVersion =>
                {
                    var programCheckResult = programComparerService.Compare(programVersion.File,
                        programVersion.FileFormat, data);
                    return programCheckResult == ProgramTextCheckResult.ProgramTextEquals ||
                           programCheckResult == ProgramTextCheckResult.ProgramTextDiffersInsignificantly;
                });
            foreach (var controlProgramVersions in items)
            {
                var possibleProductVersions = GetProductVersions(controlProgramVersions);
                // With zero or several candidate product versions the product stays null, so an
                // ambiguous match is never resolved to one of them.
                var product = possibleProductVersions.Count() == 1
                    ? Query.Single<ProductVersion>(possibleProductVersions.First())
                    : null;
                result.Add(new ControlProgramWithProductModel(controlProgramVersions, product));
            }

            return result;
        }

        public IEnumerable<ControlProgramWithProductModel> GetControlProgramsByFileName(string fileName)
        {
            var result = new List<ControlProgramWithProductModel>();
            var items = Query.All<VersionOfControlProgram>()
                .ToArray()
                .Where(v => FileNameHelper.Equals(v.FileName, fileName))
                .ToArray();
            foreach (var controlProgramVersions in items)
            {
                var possibleProductVersions = GetProductVersions(controlProgramVersions);
                var product = possibleProductVersions.Count() == 1
                    ? Query.Single<ProductVersion>(possibleProductVersions.First())
                    : null;
                result.Add(new ControlProgramWithProductModel(controlProgramVersions, product));
            }

            return result;
        }

        /// <summary>
        /// Both file lookups call this to get the candidate product versions for one program
        /// version.
        /// </summary>
        private IEnumerable<ProductVersion> GetProductVersions(VersionOfControlProgram controlProgramVersions)
        {
            return productionDataService.GetPossibleProductVersions(controlProgramVersions);
        }

        /// <summary>
        /// The third argument becomes the cache, which only GetControlProgram uses.
        /// </summary>
        public ControlProgramAnalyticService(IProgramCompareService programComparerService,
            IProductionDataService productionDataService, SuitableProductProgramTechnologyCache processingProgramEventUtil)
        {
            this.programComparerService = programComparerService;
            this.productionDataService = productionDataService;
            this.suitableControlProgramsCache = processingProgramEventUtil;
        }
    }
}
