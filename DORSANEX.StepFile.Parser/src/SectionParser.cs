/*
 * Parses one section, made of a name line, any number of entity lines with or without an '#id ='
 * prefix, and an ENDSEC line, then creates the Section subclass whose SectionInfoAttribute name
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sprache;

namespace DORSANEX.StepFile.Parser
{
    public abstract class SectionParser : BaseParser
    {
        private static readonly Parser<IEnumerable<char>> End =
            Line(Parse.String("ENDSEC"));

        private static readonly Dictionary<string, Type> SectionTypes =
            typeof(Section).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Section)) && !t.IsAbstract).ToDictionary(t => ((SectionInfoAttribute)Attribute.GetCustomAttribute(t, typeof(SectionInfoAttribute))).Name);

        private static Section CreateSection(string name, Entity[] entities)
        {
            Type sectionType;
            if (!SectionTypes.TryGetValue(name, out sectionType))
                throw new UnknownSectionNameException(name);
            // The entities array is wrapped in an object[] so Activator passes it as the single
            // constructor argument instead of spreading its elements as separate arguments.
            return (Section)Activator.CreateInstance(sectionType, new object[] { entities });
        }

        public static readonly Parser<Section> Section =
            from name in Line(Name)
            from entities in Line(EntityParser.Entity.Or(EntityParser.EntityWithId)).Many()
            from end in End
            select CreateSection(name, entities.ToArray());
    }
}
