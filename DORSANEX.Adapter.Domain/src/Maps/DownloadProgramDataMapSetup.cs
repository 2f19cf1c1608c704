/*
 * Declares the property mappings between the DownloadProgramData entity and its DTO in both
 * directions. The entity properties map copies Data, Format and Hash, and the map from
 * GetMappingToDto copies the same three plus Id.
 */
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    public class DownloadProgramDataMapSetup : MapSetup<DownloadProgramData, Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramDataDto>
    {
        /// <inheritdoc />
        public override PropertiesMap<DownloadProgramData, Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramDataDto> GetEntityPropertiesMapping()
        {
            // Id is absent here, so this map never carries the identifier between the two types;
            // only the GetMappingToDto map does.
            return PropertiesMapBuilder()
                .Set(x => x.Data, x => x.Data)
                .Set(x => x.Format, x => x.Format)
                .Set(x => x.Hash, x => x.Hash)
                .Build();
        }

        /// <inheritdoc />
        public override DtoPropertiesMap<Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramDataDto, DownloadProgramData> GetMappingToDto()
        {
            return new DtoPropertiesMapBuilder<Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramDataDto, DownloadProgramData>()
                .Set(x => x.Id, x => x.Id)
                .Set(x => x.Data, x => x.Data)
                .Set(x => x.Format, x => x.Format)
                .Set(x => x.Hash, x => x.Hash)
                .Build();
        }
    }
}
