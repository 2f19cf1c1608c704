/*
 * Undefined is -1, so Text is 0 and default(TechnologyOperationCategory) is Text, not Undefined.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum TechnologyOperationCategory
{
    Undefined = -1,
    Text,
    NcProgram,
    QualityControl,
    DataInput,
    PCD,
}
