using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
///   Модель шаблона графика работы, которая содержит базовую информацию о шаблоне графика.
/// </summary>
[JsonExcludeTypeInfo]
public class ScheduleTemplateBaseModel : IIdContainer
{
  /// <inheritdoc />
  public required long Id { get; set; }

  /// <summary>
  ///   Название шаблона графика.
  /// </summary>
  [CloneableField]
  [MaxLength(127)]
  public required string Name { get; set; }

  /// <summary>
  ///   Длительность шаблона графика в днях.
  /// </summary>
  [CloneableField]
  public required int DaysCount { get; set; }
}
