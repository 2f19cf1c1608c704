/*
 * Read model of a control program metatag: its code, description and behaviour.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramMetaTagModel : IModelWithId
    {
        string Code { get; set; }

        string Description { get; set; }

        MetatagBehaviour Behaviour { get; set; }
    }
}
