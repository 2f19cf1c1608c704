/*
 * Document link categories; Other uses 99, which leaves a gap after 3.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum DocumentLinkType
{
    DesignDocumentation = 0,
    TechnicalDocumentation = 1,
    ControlProgram = 2,
    AdjustmentMap = 3,
    Other = 99
}
