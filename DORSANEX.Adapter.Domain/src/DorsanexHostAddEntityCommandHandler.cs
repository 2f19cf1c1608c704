/*
 * Handles add commands for the host. A null command is rejected with ArgumentNullException, and
 * any other command is passed unchanged to the base AddEntityCommandHandler. StartupSetup
 * registers this handler once per DTO type as the RepositoryCommandHandler for Add of that DTO.
 */
using System;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.CommandHandlers;
using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Adapter.Domain
{
    /// <summary>
    /// Add entity command handler for the DORSANEX host.
    /// </summary>
    /// <typeparam name="TEntity">The type of entity.</typeparam>
    public class DorsanexHostAddEntityCommandHandler<TEntity> : AddEntityCommandHandler<TEntity>
        where TEntity : class, IIdContainer
    {
        private readonly IDatabaseContext context;

        public DorsanexHostAddEntityCommandHandler(IRepository<TEntity> repository, IDatabaseContext context)
            : base(repository)
        {
            this.context = context;
        }

        /// <inheritdoc />
        public override Add<TEntity> Execute(Add<TEntity> command)
        {
            // Throws before the base handler runs, so a null command never reaches the repository.
            _ = command ?? throw new ArgumentNullException(nameof(command));
            return base.Execute(command);
        }
    }
}
