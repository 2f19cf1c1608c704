/*
 * Carries the task a caller waits on for a message sent into a pipeline block.
 */
using System.Threading.Tasks;

namespace DORSANEX.Core.Pipeline.Blocks
{
    public class PipelineResult
    {
        public Task Completion { get; }

        public PipelineResult(Task completion)
        {
            Completion = completion;
        }
    }
}
