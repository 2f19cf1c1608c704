/*
 * Declares fourteen data-contract source kinds, numbered 1 through 14, each carrying a Display
 * Description. EnumMember sets no Value, so each kind serializes by its member name and renaming a
 * member changes the serialized form.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Enums;

/// <summary>
/// Zero is not a member, so an unset TicketSource field holds an unnamed value.
/// </summary>
[DataContract(Name = "TicketSource")]
public enum TicketSource
{
    [Display(Description = "Сущность 'Производственная зона'")]
    [EnumMember]
    Workcenter = 1,

    [Display(Description = "Сущность 'Устройство загрузки'")]
    [EnumMember]
    Loader = 2,

    [Display(Description = "Сущность 'Производственное задание'")]
    [EnumMember]
    Job = 3,

    [Display(Description = "Сущность 'Техкарта'")]
    [EnumMember]
    TechMap = 4,

    [Display(Description = "УП станка")]
    [EnumMember]
    NC = 5,

    [Display(Description = "Сущность 'Техкарта/фаза/этап'")]
    [EnumMember]
    SourceDetail = 6,

    /// <summary>
    /// Tool and Rigging carry identical Description text, so a lookup by Description cannot tell
    /// these two kinds apart.
    /// </summary>
    [Display(Description = "Сущность детали")]
    [EnumMember]
    Tool = 7,

    [Display(Description = "Сущность детали")]
    [EnumMember]
    Rigging = 8,

    [Display(Description = "Сущность 'Регистрация останова'")]
    [EnumMember]
    Stop = 9,

    [Display(Description = "Сущность 'Регистрация причины простоя'")]
    [EnumMember]
    Pause = 10,

    [Display(Description = "Сущность 'Производственная необходимость'")]
    [EnumMember]
    Request = 11,

    [Display(Description = "Сущность 'Контрольное действие'")]
    [EnumMember]
    Control = 12,

    [Display(Description = "Сущность 'Регистрация завершения выпуска'")]
    [EnumMember]
    Finish = 13,

    [Display(Description = "Сущность 'Регистрация взятия выпуска'")]
    [EnumMember]
    Take = 14,
}
