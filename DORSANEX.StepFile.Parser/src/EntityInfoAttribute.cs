/*
 * Marks a class with its entity name and a Unique flag, and may be applied to classes only.
 */
using System;

namespace DORSANEX.StepFile.Parser
{
    [AttributeUsage(AttributeTargets.Class)]
    internal class EntityInfoAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Unique { get; set; }
    }
}
