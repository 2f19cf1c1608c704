/*
 * Declares eleven data-contract stop kinds, 0 through 10. Its SwaggerSchema Description appears in
 * the OpenAPI schema that Swashbuckle generates.
 */
#pragma warning disable 1591

using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Swashbuckle.AspNetCore.Annotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[SwaggerSchema(Description = "Вид останова. Перечисление. Вид останова, представлен в виде тайтл кейсов, примечание_ используется в тегме классификация останова")]
[DataContract]
public enum DowntimeStopClass
{
    /// <summary>
    /// None is 0, so an unset field reads as None; it is also the only member with a Display
    /// attribute.
    /// </summary>
    [Display(Name = "None", Description = "Значение не определено")]
    [EnumMember]
    None = 0,

    [EnumMember]
    Complete = 1,

    [EnumMember]
    ManualStop = 2,

    [EnumMember]
    Alarm = 3,

    [EnumMember]
    SingleBlock = 4,

    [EnumMember]
    ActiveM00M01 = 5,

    [EnumMember]
    Reset = 6,

    [EnumMember]
    EmergencyStop = 7,

    [EnumMember]
    FeedOverride0 = 8,

    [EnumMember]
    Interrupted = 9,

    [EnumMember]
    GeneralProductionDowntime = 10,
}
