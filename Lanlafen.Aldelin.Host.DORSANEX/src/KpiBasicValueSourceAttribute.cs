/*
 * Marks a class with a sort position and a Hidden flag, defaulting to 0 and false.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [AttributeUsage(AttributeTargets.Class)]
    public class KpiBasicValueSourceAttribute : Attribute
    {
        public int Order { get; set; }
        public bool Hidden { get; set; }
    }
}
