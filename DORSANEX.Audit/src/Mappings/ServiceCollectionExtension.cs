/*
 * Registers the audit domain with dependency injection. Each of the three persisted types is
 * paired with its model, factory and mapper.
 */
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Audit.Mappings
{
    public static class ServiceCollectionExtension
    {
        public static IServiceCollection AddAuditDomain(this IServiceCollection services)
        {
            // The model type appears twice in each AddEntity call, so every entity here uses one
            // DTO for both of the roles those parameters stand for.
            services
                .AddEntity<UserAction, UserActionModel, UserActionModel, UserActionFactory, UserActionMapper>()
                .AddEntity<UserSessionRecord, UserSessionRecordModel, UserSessionRecordModel, UserSessionRecordFactory, UserSessionRecordMapper>()
                .AddEntity<SecurityAuditAction, SecurityAuditActionModel, SecurityAuditActionModel, SecurityAuditActionFactory, SecurityAuditActionMapper>();
            return services;
        }
    }
}
