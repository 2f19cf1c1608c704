using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Input for a control program; nullable ids mean the reference is not set.
    /// </summary>
    public interface IControlProgramInputModel : IIdContainer, IExtraFieldsModel
    {
        /// <summary> Наименование. </summary>
        string Name { get; set; }

        /// <summary> Тип управляющей программы. </summary>
        long? ProgramTypeId { get; set; }

        /// <summary> Способ обработки. </summary>
        long? ProcessingTypeId { get; set; }

        /// <summary> Категория. </summary>
        string Category { get; set; }

        /// <summary> Отделение владелец программы. </summary>
        long? DepartmentId { get; set; }

        /// <summary> Комментарии. </summary>
        string Comment { get; set; }

        /// <summary> Канал. </summary>
        int? Channel { get; set; }
    }
}
