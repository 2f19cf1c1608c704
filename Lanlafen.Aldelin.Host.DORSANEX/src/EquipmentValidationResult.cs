/*
 * Three possible outcomes of an equipment check: valid, unknown, invalid.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum EquipmentValidationResult
{
    Valid,
    Unknown,
    Invalid
}
