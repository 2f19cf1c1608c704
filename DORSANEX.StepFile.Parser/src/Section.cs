/*
 * Defines a base Section that holds an array of entities. HeaderSection and DataSection are tagged
 * with the section names HEADER and DATA.
 */
namespace DORSANEX.StepFile.Parser
{
    public abstract class Section
    {
        /// <summary>
        /// Virtual, so subclasses can override it; it is assigned as passed, even when null.
        /// </summary>
        public virtual Entity[] Entities { get; set; }

        public Section(Entity[] entities)
        {
            this.Entities = entities;
        }
    }

    [SectionInfo(Name = "HEADER")]
    public class HeaderSection : Section
    {
        public HeaderSection(Entity[] entities) : base(entities)
        {
        }
    }

    [SectionInfo(Name = "DATA")]
    public class DataSection : Section
    {
        public DataSection(Entity[] entities) : base(entities)
        {
        }
    }
}
