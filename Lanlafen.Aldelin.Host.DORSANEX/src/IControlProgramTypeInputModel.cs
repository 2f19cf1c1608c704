/*
 * Input for creating or editing a control program type: its id, extra fields and name.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramTypeInputModel : IIdContainer, IExtraFieldsModel
    {
        /// <summary> Наименование. </summary>
        string Name { get; set; }
    }
}
