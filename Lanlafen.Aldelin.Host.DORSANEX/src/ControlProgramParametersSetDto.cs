/*
 * Transfer shape for a named set of control-program parameters, with a required category, an
 * optional description and an owner reference. Because the constructor is private, code outside
 * this class cannot create it with new.
 */
using DORSANEX.Core.Contracts;
using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.Mapping.Dto;
using static DORSANEX.Core.Validation.ValidationMessages;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Dto(ShowInDiff = false)]
public class ControlProgramParametersSetDto : IIdContainer
{
    private ControlProgramParametersSetDto()
    {
    }

    public long Id { get; set; }

    [Display(Name = "Name", Description = "Name")]
    [MaxLength(100)]
    [Uniqueness(UniquenessCheckRule = UniquenessCheckRule.CheckIfChanged, ErrorMessage = NonUniqueMessage)]
    [Required(ErrorMessage = RequiredMessage)]
    public string Name { get; set; }

    [Display(Name = "Category", Description = "Category")]
    [MaxLength(300)]
    [Required(ErrorMessage = RequiredMessage)]
    public string Category { get; set; }

    [Display(Name = "Description", Description = "Description")]
    [MaxLength(4000)]
    public string Description { get; set; }

    public EntityReference Owner { get; set; }
}
