/*
 * Holds only a cutting condition name, stored as given by the constructor.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "CUTTING_CONDITION")]
    public class CUTTING_CONDITION : Entity
    {
        public string ConditionName { get; protected set; }

        public CUTTING_CONDITION(string conditionName)
        {
            ConditionName = conditionName;
        }
    }
}
