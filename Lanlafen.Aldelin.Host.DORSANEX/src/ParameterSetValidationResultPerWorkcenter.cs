/*
 * Pairs a workcenter with its parameter set validation result and a description text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ParameterSetValidationResultPerWorkcenter
    {
        public string ResultDescription { get; set; }
        public EquipmentShortModel Workcenter { get; set; }
        public ParameterSetValidationResult Result { get; set; }
    }
}
