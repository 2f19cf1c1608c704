/*
 * Declares one parameterless entry point, Run, that returns nothing.
 */
namespace Execution
{
    public interface IRunnable
    {
        void Run();
    }
}
