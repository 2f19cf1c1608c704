/*
 * Model of a work center with a required id and name; Indicators starts as an empty array rather
 * than null.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TechnologyOperationWorkCenter
  {
    [Required] public required long Id { get; set; }
    [Required] public required string Name { get; set; }
    public IdNameModel[] Indicators { get; set; } = [];
  }
}
