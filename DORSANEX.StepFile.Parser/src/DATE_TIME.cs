/*
 * Keeps date and time as the raw strings passed in, without parsing or checking their format.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DATE_TIME")]
    public class DATE_TIME : Entity
    {
        public string Date { get; protected set; }

        public string Time { get; protected set; }

        public DATE_TIME(string date, string time)
        {
            Date = date;
            Time = time;
        }
    }
}
