/*
 * The kind of entity a history record belongs to, with explicit values. Other is 0, and after 13
 * the numbering continues at MaintenanceRuleVersion with 20.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum HistoryOwner
    {
        Other = 0,
        ControlProgram = 1,
        ControlProgramVersion = 2,
        Subprogram = 3,
        SubprogramVersion = 4,
        Product = 5,
        ProductVersion = 6,
        Technology = 7,
        TechnologyVersion = 8,
        TechnologyStage = 9,
        DataInputTechnologyOperation = 10,
        TextTechnologyOperation = 11,
        QualityControlTechnologyOperation = 12,
        NCProgramTechnologyOperation = 13,
        MaintenanceRuleVersion = 20
    }
}
