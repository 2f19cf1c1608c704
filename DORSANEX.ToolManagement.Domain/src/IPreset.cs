/*
 * Declares a named preset that is also an id container.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Domain
{
    public interface IPreset: IIdContainer
    {
        string Name { get; }
    }
}
