/*
 * Carries one defect record: its owning list reference, optional timestamp, product code and
 * version, quantity and comment. DefectMapper converts it to and from the Defect entity.
 */
using System;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DefectDto: IIdContainer
  {
    public long Id { get; set; }
    public string ExternalIdentifier { get; set; }
    public EntityReference Owner { get; set; }
    public DateTimeOffset? TimeStamp { get; set; }
    public string ProductCode { get; set; }
    public int ProductVersionNumber { get; set; }
    public decimal Quantity { get; set; }
    public string Comment { get; set; }
  }
}
