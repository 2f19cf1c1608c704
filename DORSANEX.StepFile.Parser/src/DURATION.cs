/*
 * Keeps a duration's time and time unit as the raw strings given, with no numeric parsing.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DURATION")]
    public class DURATION : Entity
    {
        public string Time { get; protected set; }

        public string TimeUnit { get; protected set; }

        public DURATION(string time, string timeUnit)
        {
            Time = time;
            TimeUnit = timeUnit;
        }
    }
}
