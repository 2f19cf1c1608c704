/*
 * Fields shared by the parameter models: id, required name, optional description, type and
 * optional text value.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ParameterBaseModel : IIdContainer
{
    public long Id { get; set; }
    public required string Name { get; set; }
    public string? Description { get; set; }
    public ParameterType Type { get; set; }
    public string? TextValue { get; set; }
}
