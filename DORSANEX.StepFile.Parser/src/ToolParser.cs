/*
 * Parses a whole file between ISO-10303-21 and END-ISO-10303-21 lines into a Tool of sections,
 * then lets every entity resolve its references.
 */
using System.Collections.Generic;
using System.Linq;
using Sprache;

namespace DORSANEX.StepFile.Parser
{
    public abstract class ToolParser : BaseParser
    {
        private static readonly Parser<IEnumerable<char>> Begin = Line(Parse.String("ISO-10303-21"));
        private static readonly Parser<IEnumerable<char>> End = Line(Parse.String("END-ISO-10303-21"));

        /// <summary>
        /// End() rejects any input after the closing line.
        /// </summary>
        public static readonly Parser<Tool> Tool =
            from begin in Begin
            from sections in SectionParser.Section.Many()
            from end in End.End()
            select new Tool(sections.ToArray());
        
        public static Tool ParseTool(string input)
        {
            Tool tool = Tool.Parse(input);
            
            foreach (Section section in tool.Sections)
            {
                foreach (Entity entity in section.Entities)
                {
                    // Runs only after the whole parse, so forward references can resolve; each
                    // entity sees only its own section's entities.
                    entity.LinkReferences(section.Entities);
                }
            }
            return tool;
        }
    }
}
