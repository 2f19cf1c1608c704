/*
 * Gives a class a section name, and may be applied to classes only.
 */
using System;

namespace DORSANEX.StepFile.Parser
{
    [AttributeUsage(AttributeTargets.Class)]
    internal class SectionInfoAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
