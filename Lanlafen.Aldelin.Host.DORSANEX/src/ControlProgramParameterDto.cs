/*
 * Transfer shape for one control-program parameter: an id, a required name and calculated
 * expression, an optional description, an owner reference and optional Min and Max values, with
 * data-annotation length limits on the strings.
 */
using DORSANEX.Core.Contracts;
using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.Mapping.Dto;
using static DORSANEX.Core.Validation.ValidationMessages;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Dto(ShowInDiff = false)]
public class ControlProgramParameterDto : IIdContainer
{
    public long Id { get; set; }

    [Display(Name = "Name", Description = "Name")]
    [MaxLength(400)]
    [Required(ErrorMessage = RequiredMessage)]
    public string Name { get; set; }

    [Display(Name = "Description", Description = "Description")]
    [MaxLength(4000)]
    public string Description { get; set; }

    /// <summary>
    /// Only filled when mapping to the DTO, because the entity-side map has no Owner entry and so
    /// does not write it back.
    /// </summary>
    public EntityReference Owner { get; set; }

    [Display(Name = "CalculatedExpression", Description = "CalculatedExpression")]
    [MaxLength(1000)]
    [Required]
    public string CalculatedExpression { get; set; }

    [Display(Name = "Min", Description = "Min")]
    public double? Min { get; set; }

    [Display(Name = "Max", Description = "Max")]
    public double? Max { get; set; }
}
