using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Представляет данные о бригаде. </summary>
    public interface IBrigadeModel : IModelWithId
    {
        /// <summary> Наименование. </summary>
        string Name { get; set; }

        /// <summary> Бригадир. </summary>
        DorsanexUserModel Brigadier { get; set; }

        /// <summary> Сотрудники. </summary>
        IEnumerable<DorsanexUserModel> Employees { get; set; }
    }
}
