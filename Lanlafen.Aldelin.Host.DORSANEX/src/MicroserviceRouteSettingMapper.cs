/*
 * Moves microservice route settings between entities and DTOs. The mapper gives its base an
 * expression tree that builds any DTO meeting the route-setting model interface. It copies scalar
 * fields and turns the parent reference into an id. The factory works the other way: it creates a
 * blank entity and copies the input fields onto it. It loads the parent MicroserviceSettings by id
 * from the ORM.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MicroserviceRouteSettingMapper<TDto> : MapperBase<MicroserviceRouteSettings, TDto>
        where TDto : class, IMicroserviceRouteSettingModel, new()
    {
        protected override Expression<Func<MicroserviceRouteSettings, TDto>> MapExpression =>
            entity => new TDto
            {
                Id = entity.Id,
                IncomingRoute = entity.IncomingRoute,
                OutgoingRoute = entity.OutgoingRoute,
                IsSocket = entity.IsSocket,
                HttpMethods = entity.HttpMethods,
                ParentSettingId = entity.ParentSettings != null ? entity.ParentSettings.Id : default
            };
    }

    public class MicroserviceRouteSettingFactory<TDto> : EntityFactoryBase<MicroserviceRouteSettings, TDto>
        where TDto : IIdContainer, IMicroserviceRouteSettingInputModel
    {
        /// <summary>
        /// Returns an empty entity; every route field is filled by InternalUpdate.
        /// </summary>
        protected override MicroserviceRouteSettings ConstructEntity(TDto dto) => new MicroserviceRouteSettings();

        protected override void InternalUpdate(MicroserviceRouteSettings entity, TDto dto, bool isCreation)
        {
            entity.IncomingRoute = dto.IncomingRoute;
            entity.OutgoingRoute = dto.OutgoingRoute;
            entity.IsSocket = dto.IsSocket;
            entity.HttpMethods = dto.HttpMethods;
            // The parent is looked up by id on every update, whether creating or editing, since
            // isCreation is not consulted. Changing ParentSettingId therefore moves the route to
            // another parent.
            entity.ParentSettings = Lanlafen.Orm.Query.Single<MicroserviceSettings>(dto.ParentSettingId);
        }

        public MicroserviceRouteSettingFactory(global::DORSANEX.Core.DO.Context.IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
