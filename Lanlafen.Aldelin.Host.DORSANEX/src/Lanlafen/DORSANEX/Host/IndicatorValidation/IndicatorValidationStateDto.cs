/*
 * Pairs an indicator id with an enabled flag; the id is required at creation.
 */
namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class IndicatorValidationStateDto
{
    public required long IndicatorId { get; set; }
    public bool Enabled { get; set; }
}
