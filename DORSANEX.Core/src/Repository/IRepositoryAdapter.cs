using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Core.Repository;

/// <summary>
/// Runs repository commands as a batch.
/// </summary>
public interface IRepositoryAdapter
{
    /// <summary>
    /// Executes repository commands.
    /// </summary>
    /// <param name="commands">Array of commands to process.</param>
    /// <returns>Array of commands in its final state.</returns>
    IRepositoryCommand[] ExecuteCommands(IRepositoryCommand[] commands);
}
