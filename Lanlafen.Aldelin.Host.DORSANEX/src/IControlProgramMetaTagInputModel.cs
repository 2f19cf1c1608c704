using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Input for a metatag; Behaviour selects how the metatag acts.
    /// </summary>
    public interface IControlProgramMetaTagInputModel : IIdContainer, IExtraFieldsModel
    {
        /// <summary> Код. </summary>
        string Code { get; set; }

        /// <summary> Описание. </summary>
        string Description { get; set; }

        /// <summary> Поведение мета-тэга. </summary>
        MetatagBehaviour Behaviour { get; set; }
    }
}
