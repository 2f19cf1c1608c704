/*
 * Pairs a cycle type name with its numeric duration as a double.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class CycleTypeDurationModel
    {
        public string Name { get; set; }
        public double Duration { get; set; }
    }
}
