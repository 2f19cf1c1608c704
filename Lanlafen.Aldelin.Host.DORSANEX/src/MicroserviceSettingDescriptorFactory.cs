/*
 * Maps a microservice settings descriptor input model onto a MicroserviceSettings entity:
 * ConstructEntity returns an empty entity, and InternalUpdate copies each input field onto a given
 * entity.
 */
using System;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MicroserviceSettingDescriptorFactory : EntityFactoryBase<MicroserviceSettings, MicroserviceSettingDescriptorInputModel>
    {
        protected override MicroserviceSettings ConstructEntity(MicroserviceSettingDescriptorInputModel model) => new MicroserviceSettings();

        /// <summary>
        /// Every field is overwritten on both creation and update, so fields left out of the input
        /// are cleared.
        /// </summary>
        protected override void InternalUpdate(MicroserviceSettings entity, MicroserviceSettingDescriptorInputModel dto, bool isCreation)
        {
            entity.Name = dto.Name;
            entity.DisplayName = dto.DisplayName;
            entity.Guid = dto.Guid;
            entity.Host = dto.Host;
            entity.Scheme = dto.Scheme;
            entity.Port = dto.Port;
            entity.Version = dto.Version ?? new System.Version("1.0.0.0").ToString();
            entity.SynchronizationState = dto.SynchronizationState;
            entity.LastSynchronizationTime = dto.LastSynchronizationTime;
        }

        /// <summary>
        /// The database context is only handed to the base factory.
        /// </summary>
        public MicroserviceSettingDescriptorFactory(global::DORSANEX.Core.DO.Context.IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }

}
