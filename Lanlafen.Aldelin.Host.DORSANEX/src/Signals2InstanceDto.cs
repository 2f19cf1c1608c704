using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Exceptions;
using Newtonsoft.Json;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// По сути это класс Signal2Instance приведeнный к DTO
/// </summary>
public class Signals2InstanceDto
{
  /// <summary>
  /// Plain data carrier with no validation: SourceId may be null and Id may be zero.
  /// </summary>
  public long Id { get; set; }
  public Signals2SourceType Type { get; set; }
  /// <summary>
  /// The meaning of SourceId depends on Type.
  /// </summary>
  public string SourceId { get; set; }
}
