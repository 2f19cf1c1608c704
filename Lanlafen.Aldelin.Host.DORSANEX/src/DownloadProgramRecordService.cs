/*
 * Decides how a program received from a machine channel compares with the stored control program
 * version, and rolls up the stored download results for one processing program record.
 * CompareProgramText finds the equipment by driver id inside the session executor. It then asks
 * the cache for the matching product and control program infos, and hands the stored file and the
 * received data to the compare service. The static roll-up runs its query directly, without the
 * session executor.
 */
using System;
using System.Linq;
using AutoMapper;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using DORSANEX.Core.DO;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using ProductWithControlProgramInfo = Lanlafen.Aldelin.Host.DORSANEX.ProductWithControlProgramInfo;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DownloadProgramRecordService : IDownloadProgramRecordService
    {
        /// <summary>
        /// Supplies the suitable product and control program infos for an equipment id, channel and
        /// main program name; null means no match.
        /// </summary>
        private readonly SuitableProductProgramTechnologyCache processingProgramEventUtil;
        private readonly IProgramCompareService programCompareService;

        private readonly ISystemSessionExecutor sessionExecutor;

        public DownloadProgramRecordService(SuitableProductProgramTechnologyCache processingProgramEventUtil,
            IProgramCompareService programCompareService, ISystemSessionExecutor sessionExecutor)
        {
            this.processingProgramEventUtil = processingProgramEventUtil;
            this.programCompareService = programCompareService;
            this.sessionExecutor = sessionExecutor;
        }

        public ProgramTextCheckResult CompareProgramText(Guid driverId, int channel, string mainProgram,
            IProgramDataOwner programData, IProgramDataErrorOwner errorData)
        {
            // An error reported with the received program short-circuits to ErrorDownloadProgram before any
            // database work.
            if (errorData != null)
            {
                return ProgramTextCheckResult.ErrorDownloadProgram;
            }

            // Every lookup and the compare run inside the executor, and the executor's return
            // value is passed straight back.
            return sessionExecutor.Execute(() =>
            {
                // If several equipments share the driver identifier, FirstOrDefault takes the
                // first; none found means auto check is prohibited.
                var equipment = Query.All<Equipment>().FirstOrDefault(e => e.DriverIdentifier == driverId);

                if (equipment == null)
                {
                    return ProgramTextCheckResult.AutoCheckProhibited;
                }

                var suitableProductProgramTechnologyInfo =
                    processingProgramEventUtil.GetSuitableProductAndControlProgramInfos(equipment.Id, channel,
                        mainProgram);
                if (suitableProductProgramTechnologyInfo == null)
                {
                    return ProgramTextCheckResult.AutoCheckProhibited;
                }

                // With no version on Main, the outcome depends on All: if main has none but
                // another entry has one, the result is VersionOfControlProgramNotFound; if no
                // entry has a version, it is ConnectionDataNotExists.
                if (suitableProductProgramTechnologyInfo.Main.VersionOfControlProgram == null)
                {
                    if (suitableProductProgramTechnologyInfo.All.Any(x => x.VersionOfControlProgram != null))
                    {
                        return ProgramTextCheckResult.VersionOfControlProgramNotFound;
                    }

                    return ProgramTextCheckResult.ConnectionDataNotExists;
                }

                // Query.Single loads the version by id, and its stored file and format are
                // compared with the received data; the compare service's verdict becomes the
                // result.
                var program =
                    Query.Single<VersionOfControlProgram>(suitableProductProgramTechnologyInfo.Main
                        .VersionOfControlProgram.VersionId);
                return programCompareService.Compare(program.File, program.FileFormat, programData);
            });
        }

        /// <summary>
        /// Reduces every download record of one processing program record to a single result, for
        /// example [ProgramTextEquals, ProgramTextDiffers] gives ProgramTextDiffers.
        /// </summary>
        public static ProgramTextCheckResult GetProgramTextCheckResultByProcessingProgram(
            long processingProgramRecordId)
        {
            // ToList loads the records once, so the checks below run over the in-memory list
            // rather than issuing further queries.
            var recodes = Query.All<DownloadProgramRecord>()
                .Where(d => d.ProcessingProgramRecord.Id == processingProgramRecordId).ToList();
            if (!recodes.Any())
            {
                return ProgramTextCheckResult.Undefined;
            }

            // ProgramTextEquals only when every record matched; an empty list never reaches here
            // because it already returned Undefined.
            if (recodes.All(r => r.ProgramTextCheckResult == ProgramTextCheckResult.ProgramTextEquals))
            {
                return ProgramTextCheckResult.ProgramTextEquals;
            }

            // Order sets precedence: one ErrorDownloadProgram outranks any ProgramTextDiffers, so a
            // mix of both reports ErrorDownloadProgram.
            if (recodes.Any(r => r.ProgramTextCheckResult == ProgramTextCheckResult.ErrorDownloadProgram))
            {
                return ProgramTextCheckResult.ErrorDownloadProgram;
            }

            if (recodes.Any(r => r.ProgramTextCheckResult == ProgramTextCheckResult.ProgramTextDiffers))
            {
                return ProgramTextCheckResult.ProgramTextDiffers;
            }

            // Remaining mixes, such as ProgramTextEquals with VersionOfControlProgramNotFound or
            // AutoCheckProhibited, roll up to Undefined rather than to a partial result.
            return ProgramTextCheckResult.Undefined;
        }
    }
}
