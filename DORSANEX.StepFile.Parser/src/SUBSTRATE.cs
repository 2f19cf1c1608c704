/*
 * Holds a SUBSTRATE entity, which is only a name.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "SUBSTRATE")]
    public class SUBSTRATE : Entity
    {
        public string Name { get; protected set; }

        public SUBSTRATE(string name)
        {
            this.Name = name;
        }
    }
}
