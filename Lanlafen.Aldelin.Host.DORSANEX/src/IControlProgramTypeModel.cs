/*
 * Read model of a control program type, carrying only its name beside the id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramTypeModel : IModelWithId
    {
        string Name { get; set; }
    }
}
