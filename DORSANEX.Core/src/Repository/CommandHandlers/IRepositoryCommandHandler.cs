using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Core.Repository.CommandHandlers;

/// <summary>
/// Executes a single repository command.
/// </summary>
internal interface IRepositoryCommandHandler
{
    /// <summary>
    /// Executes repository command.
    /// </summary>
    /// <param name="command">Command to process.</param>
    IRepositoryCommand Execute(IRepositoryCommand command);
}
