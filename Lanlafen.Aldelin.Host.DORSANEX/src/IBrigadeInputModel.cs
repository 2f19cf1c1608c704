using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Input for creating or editing a brigade; people are referenced by id.
    /// </summary>
    public interface IBrigadeInputModel : IIdContainer, IExtraFieldsModel
    {
        /// <summary>  Наименование. </summary>
        string Name { get; set; }

        /// <summary> Бригадир. </summary>
        long? BrigadierId { get; set; }

        /// <summary> Сотрудники. </summary>
        long[] EmployeesIds { get; set; }
    }
}
