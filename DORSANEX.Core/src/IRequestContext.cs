/*
 * Marks a unit of work done; InScopeExecutor calls Complete after work succeeds.
 */
namespace DORSANEX.Core;
public interface IRequestContext
{
    void Complete();
}
