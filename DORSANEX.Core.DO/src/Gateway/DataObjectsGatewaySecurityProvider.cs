/*
 * Stores and reads one gateway authentication Guid held in a single GatewaySecurityDto row,
 * reaching the repository only through the scoped executor. Reads run in a read scope, while
 * writes run in a write scope under an instance lock and either update the existing row or create
 * it.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Gateway;
using DORSANEX.Core.Repository;
using System;
using System.Linq;

namespace DORSANEX.Core.DO.Gateway
{
    internal class DataObjectsGatewaySecurityProvider : IGatewaySecurityTokenProvider
    {
        private readonly IInScopeExecutor<IRepository<GatewaySecurityDto>> executor;

        /// <summary>
        /// Serializes SetSecurityToken calls on this instance, so two concurrent calls cannot both
        /// find no row and each add one.
        /// </summary>
        private object locker = new object();

        public DataObjectsGatewaySecurityProvider(IInScopeExecutor<IRepository<GatewaySecurityDto>> executor)
        {
            this.executor = executor;
        }

        public Guid GetSecurityToken()
        {
            // SingleOrDefault gives the Guid type's default when no row exists and throws if more
            // than one row exists.
            return executor.ExecuteRead(
                repo => repo.Get()
                    .Select(x => x.AuthenticationGuid)
                    .SingleOrDefault());
        }

        public void SetSecurityToken(Guid newGuid)
        {
            lock (locker)
            {
                executor.Execute(repository =>
                {
                    var settings = repository.Get().SingleOrDefault();

                    if (settings is not null)
                    {
                        settings.AuthenticationGuid = newGuid;
                        repository.Update(settings);
                        return;
                    }

                    settings = new GatewaySecurityDto
                    {
                        AuthenticationGuid = newGuid,
                    };

                    repository.Add(settings);
                });
            }
        }
    }
}
