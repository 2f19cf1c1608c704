using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Роль сотрудника на оборудовании. </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EquipmentStaffRole
    {
        /// <summary> Оператор </summary>
        Operator,

        /// <summary> Бригадир оборудования </summary>
        Foreman,

        /// <summary> Механик </summary>
        Mechanic
    }

}
