/*
 * Declares nine data-contract ticket codes numbered 1 through 9. Each code carries a Display
 * Description for human-readable text. Because EnumMember sets no Value, each code serializes by
 * its member name, so renaming a member changes the wire form.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Enums;

/// <summary>
/// No member is 0, so default(TicketIndex) and an unset field hold an unnamed value.
/// </summary>
[DataContract(Name = "TicketIndex")]
public enum TicketIndex
{

    /// <summary>
    /// Index1, Index3 and Index4 share one GroupName, so grouping by GroupName puts these three
    /// together; Index6 through Index9 set no GroupName at all.
    /// </summary>
    [Display(Description = "Повторение номера кода причины или остановки", GroupName = "Использование кодов одного типа для разных записей НЗ.")]
    [EnumMember] Index1 = 1,

    [Display(Description = "Внутренняя ошибка обработки", GroupName = "Внутренняя ошибка обработки разнотипных кодов из разных сущностей НЗ.")]
    [EnumMember] Index2 = 2,

    [Display(Description = "Несоответствие типу", GroupName = "Использование кодов одного типа для разных записей НЗ.")]
    [EnumMember] Index3 = 3,

    [Display(Description = "Несоответствие номеру", GroupName = "Использование кодов одного типа для разных записей НЗ.")]
    [EnumMember] Index4 = 4,

    [Display(Description = "Недопустимый код", GroupName = "")]
    [EnumMember] Index5 = 5,

    [Display(Description = "Коды с одинаковыми номерами и типами")]
    [EnumMember] Index6 = 6,

    [Display(Description = "Коды с одинаковыми наименованиями")]
    [EnumMember] Index7 = 7,

    [Display(Description = "Несоответствие производственной зоне")]
    [EnumMember] Index8 = 8,

    [Display(Description = "Коды с неуникальным GUID")]
    [EnumMember] Index9 = 9,
}
