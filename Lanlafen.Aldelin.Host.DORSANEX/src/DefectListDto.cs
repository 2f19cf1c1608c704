/*
 * Carries a defect list with its period, where EndDate may be absent, and its defects as an array
 * that DefectListMapper itself leaves unfilled.
 */
using System;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DefectListDto: IIdContainer
  {
    public long Id { get; set; }
    public string ExternalIdentifier { get; set; }
    public string Name { get; set; }
    public DateTimeOffset StartDate { get; set; }
    public DateTimeOffset? EndDate { get; set; }
    public string Comment { get; set; }
    public DefectDto[] Defects { get; set; }
  }
}
