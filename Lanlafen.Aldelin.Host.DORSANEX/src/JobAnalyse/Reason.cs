/*
 * Holds a reason's name, colour and comment.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    public class Reason
    {
        public string Name { get; set; }
        public string Color { get; set; }
        public string Comment { get; set; }
    }
}
