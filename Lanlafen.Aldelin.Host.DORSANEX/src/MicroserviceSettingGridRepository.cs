/*
 * Read-only grid repository for microservice settings, with rows projected into
 * MicroserviceSettingBaseViewModel by the matching mapper. The constructor only forwards the
 * database context and mapper to the base.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Http;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;

using Lanlafen.DORSANEX.Host.Contracts;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MicroserviceSettingGridRepository : ReadOnlyGridRepository<MicroserviceSettings, MicroserviceSettingBaseViewModel>
    {
        public MicroserviceSettingGridRepository(
            global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext
            , MicroserviceSettingMapper<MicroserviceSettingBaseViewModel> entityMapper)
            : base(dbContext, entityMapper)
        {
        }
    }
}
