/*
 * Wraps the parsed sections of a file in one array.
 */
namespace DORSANEX.StepFile.Parser
{
    public class Tool
    {
        public Section[] Sections { get; set; }

        public Tool(Section[] sections)
        {
            Sections = sections;
        }
    }
}
