using System.Threading.Tasks;

namespace DORSANEX.Core.Pipeline;

/// <summary>
/// Represents generic block for access from <see cref="IPipeline"/>
/// </summary>
public interface IPipelineEntryPoint
{
    /// <summary>
    /// Completes all blocks involved in pipeline.
    /// </summary>
    Task ShutDownAsync();
}
