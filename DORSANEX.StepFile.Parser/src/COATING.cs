/*
 * Holds a coating's name and process as plain strings, and with no reference properties
 * LinkReferences leaves it unchanged.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "COATING")]
    public class COATING : Entity
    {
        public string CoatingName { get; protected set; }
        public string CoatingProcess { get; protected set; }

        public COATING(string coatingName, string coatingProcess)
        {
            CoatingName = coatingName;
            CoatingProcess = coatingProcess;
        }
    }
}
