/*
 * Records and reads the history of tool actions: registration, move and withdraw. Get reads a
 * stored domain action through the database session and maps it to a model, picking the action
 * type from the entity's runtime subclass. The internal Add methods each build a new record with
 * Id 0 and pass it to the matching typed repository, returning that repository's result. Move and
 * withdraw actions start with no destination. SetTo fills the destination in a later call through
 * the general ToolAction repository.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Services;

public class ToolActionService
{
    public ToolActionService(IDatabaseContext dbContext, IRepositoryBase<ToolRegistrationAction, ToolRegistrationAction> toolRegistrationRepository, IRepositoryBase<ToolMoveAction, ToolMoveAction> toolMoveRepository, IRepositoryBase<ToolWithdrawAction, ToolWithdrawAction> toolWithdrawRepository, IRepositoryBase<ToolAction, ToolAction> toolActionRepository)
    {
        this.dbContext = dbContext;
        this.toolRegistrationRepository = toolRegistrationRepository;
        this.toolMoveRepository = toolMoveRepository;
        this.toolWithdrawRepository = toolWithdrawRepository;
        this.toolActionRepository = toolActionRepository;
    }

    public Models.ToolAction Get(long toolActionId)
    {
        // Reads the domain entity through the session query, not through the repositories the
        // write methods use.
        var toolAction = dbContext.Session.Query.Single<Domain.ToolAction>(toolActionId);
        // An action with no source or destination location yields null ids rather than throwing.
        var result = new Models.ToolAction
        {
            Id = toolAction.Id,
            Reason = toolAction.Reason,
            Timestamp = toolAction.Timestamp,
            ToolId = toolAction.Tool.Id,
            UserId = toolAction.UserId,

            ToolLocationFromId = toolAction.From?.Id,
            ToolLocationToId = toolAction.To?.Id
        };

        // If the entity matches none of the three subclasses, ToolActionType keeps its default
        // value.
        switch (toolAction)
        {
            case Domain.ToolRegistrationAction:
                result.ToolActionType = Models.ToolActionType.Register;
                break;
            case Domain.ToolMoveAction:
                result.ToolActionType = Models.ToolActionType.Move;
                break;
            case Domain.ToolWithdrawAction:
                result.ToolActionType = Models.ToolActionType.Withdraw;
                break;
        }

        return result;
    }

    internal ToolRegistrationAction AddRegistrationAction(long toolId, long userId, string? reason, DateTimeOffset timestamp)
    {
        // Id 0 marks a new record; a registration sets no source or destination location.
        var toolRegistrationAction = new ToolRegistrationAction
        {
            Id = 0,
            ToolId = toolId,
            Timestamp = timestamp,
            UserId = userId,
            Reason = reason
        };

        return toolRegistrationRepository.Add(toolRegistrationAction);
    }

    internal ToolMoveAction AddMoveAction(long toolId, long userId, long locationFromId, string? reason, DateTimeOffset timestamp)
    {
        // The destination starts as null and is set afterwards by SetTo with this action's id.
        var toolMoveAction = new ToolMoveAction
        {
            Id = 0,
            ToolId = toolId,
            Timestamp = timestamp,
            UserId = userId,
            ToolLocationFromId = locationFromId,
            ToolLocationToId = null,
            Reason = reason
        };

        return toolMoveRepository.Add(toolMoveAction);
    }

    internal ToolWithdrawAction AddWithdrawAction(long toolId, long userId, long locationFromId, string? reason, DateTimeOffset timestamp)
    {
        var toolWithdrawAction = new ToolWithdrawAction
        {
            Id = 0,
            ToolId = toolId,
            Timestamp = timestamp,
            UserId = userId,
            ToolLocationFromId = locationFromId,
            ToolLocationToId = null,
            Reason = reason
        };

        return toolWithdrawRepository.Add(toolWithdrawAction);
    }

    /// <summary>
    /// Loading through the base ToolAction repository lets this work for any action type. The
    /// change is saved only by the Update call after the field is set.
    /// </summary>
    internal void SetTo(long toolActionId, long toolLocationToId)
    {
        var toolAction = toolActionRepository.Get(toolActionId);
        toolAction.ToolLocationToId = toolLocationToId;
        toolActionRepository.Update(toolAction);
    }

    /// <summary>
    /// Used only by Get for reads; writes go through the repositories below.
    /// </summary>
    private readonly IDatabaseContext dbContext;
    private readonly IRepositoryBase<ToolRegistrationAction, ToolRegistrationAction> toolRegistrationRepository;
    private readonly IRepositoryBase<ToolMoveAction, ToolMoveAction> toolMoveRepository;
    private readonly IRepositoryBase<ToolWithdrawAction, ToolWithdrawAction> toolWithdrawRepository;
    private readonly IRepositoryBase<ToolAction, ToolAction> toolActionRepository;
}
