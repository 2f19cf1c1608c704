/*
 * Maps a MicroserviceSettings entity to any DTO that meets IMicroserviceSettingModel and has a
 * parameterless constructor. The expression copies ten scalar fields one to one and reads no
 * routes. Any route collection on the target therefore keeps whatever its constructor gave it.
 */
using System;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MicroserviceSettingMapper<TDto> : MapperBase<MicroserviceSettings, TDto>
        where TDto : class, IMicroserviceSettingModel, new()
    {
        protected override Expression<Func<MicroserviceSettings, TDto>> MapExpression =>
            entity => new TDto
            {
                Id = entity.Id,
                Name = entity.Name,
                DisplayName = entity.DisplayName,
                Host = entity.Host,
                LastSynchronizationTime = entity.LastSynchronizationTime,
                Port = entity.Port,
                Scheme = entity.Scheme,
                SynchronizationState = entity.SynchronizationState,
                Version = entity.Version,
                Guid = entity.Guid
            };
    }

}
