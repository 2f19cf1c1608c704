using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Данные управляющей программы. </summary>
    public interface IControlProgramModel : IModelWithId
    {
        /// <summary> Наименование. </summary>
        string Name { get; set; }

        /// <summary> Тип управляющей программы. </summary>
        ControlProgramTypeBaseViewModel ProgramType { get; set; }

        /// <summary> Способ обработки. </summary>
        ProcessingTypeBaseViewModel ProcessingType { get; set; }

        /// <summary> Категория. </summary>
        string Category { get; set; }

        /// <summary> Отделение владелец программы. </summary>
        IdNameModel Department { get; set; }

        /// <summary> Комментарии. </summary>
        string Comment { get; set; }

        /// <summary> Канал. </summary>
        int? Channel { get; set; }
    }
}
