/*
 * Declares the property mappings between DownloadProgramErrorData and its DTO. There is no Format
 * property, so the entity properties map covers only Data and Hash, and the GetMappingToDto map
 * covers Id, Hash and Data.
 */
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    public class DownloadProgramErrorDataMapSetup : MapSetup<DownloadProgramErrorData, Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramErrorDataDto>
    {
        /// <inheritdoc />
        public override PropertiesMap<DownloadProgramErrorData, Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramErrorDataDto> GetEntityPropertiesMapping()
        {
            return PropertiesMapBuilder()
                .Set(x => x.Data, x => x.Data)
                .Set(x => x.Hash, x => x.Hash)
                .Build();
        }

        /// <inheritdoc />
        public override DtoPropertiesMap<Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramErrorDataDto, DownloadProgramErrorData> GetMappingToDto()
        {
            // Only this map includes Id. The Set calls list Hash before Data, unlike the entity
            // map, but both maps cover the same pair.
            return new DtoPropertiesMapBuilder<Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramErrorDataDto, DownloadProgramErrorData>()
                .Set(x => x.Id, x => x.Id)
                .Set(x => x.Hash, x => x.Hash)
                .Set(x => x.Data, x => x.Data)
                .Build();
        }
    }
}
