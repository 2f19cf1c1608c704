using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Builds and updates a microservice setting from its address; name, version and the rest are
    /// filled in by the synchronization.
    /// </summary>
    public class MicroserviceSettingFactory<TDto> : EntityFactoryBase<MicroserviceSettings, TDto>
        where TDto : IMicroserviceSettingInputModel
    {
        protected override MicroserviceSettings ConstructEntity(TDto model) => new MicroserviceSettings();

        protected override void InternalUpdate(MicroserviceSettings entity, TDto dto, bool isCreation)
        {
            entity.Host = dto.Host;
            entity.Port = dto.Port;
            entity.Scheme = dto.Scheme;
        }

        public MicroserviceSettingFactory(global::DORSANEX.Core.DO.Context.IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
