/*
 * Direction of a dependency, to the previous or the next item. No member is 0.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum DependencyMode
    {
        Previous = 1,
        Next = 2
    }
}
