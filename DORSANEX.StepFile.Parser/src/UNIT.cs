/*
 * Holds a UNIT entity, which is only its name.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "UNIT")]
    public class UNIT : Entity
    {
        public string UnitName { get; protected set; }

        public UNIT(string unitName)
        {
            UnitName = unitName;
        }
    }
}
