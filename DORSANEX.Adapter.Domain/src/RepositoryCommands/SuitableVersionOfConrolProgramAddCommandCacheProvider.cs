/*
 * Supplies cache keys for adding a suitable version to a processing program record. A record Id of
 * zero yields no keys. Otherwise the record is loaded, its suitable-versions collection is
 * prefetched, and one key is returned for the version's Id with the VersionOfControlProgram type.
 */
using System.Collections.Generic;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.CacheProviders;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.RepositoryCommands
{
    /// <summary>
    /// Provide cache key for <see cref="SuitableVersionOfControlProgramDto"/> <see cref="Add{TDto}"/> command
    /// .
    /// </summary>
    public class SuitableVersionOfConrolProgramAddCommandCacheProvider : RepositoryCommandCacheProvider<Add<SuitableVersionOfControlProgramDto>>
    {
        private readonly IRepository<ProcessingProgramRecord> recordsRepository;

        /// <inheritdoc />
        public override IEnumerable<CacheKey> GetKeysForCache(Add<SuitableVersionOfControlProgramDto> command)
        {
            // The method is an iterator, so this check, the load and the prefetch run only when
            // the caller enumerates the keys.
            if (command.Dto.ProgramRecord.Id == 0)
            {
                yield break;
            }

            var suitableVersionsOfControlProgram = recordsRepository.Get(command.Dto.ProgramRecord.Id);
            ((EntitySetBase)suitableVersionsOfControlProgram.SuitableVersionsOfControlProgram).Prefetch();
            yield return new CacheKey(command.Dto.Version.Id, typeof(VersionOfControlProgram));
        }

        public SuitableVersionOfConrolProgramAddCommandCacheProvider(IRepository<ProcessingProgramRecord> recordsRepository)
        {
            this.recordsRepository = recordsRepository;
        }
    }
}
