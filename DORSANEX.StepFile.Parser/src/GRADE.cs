/*
 * Describes a grade: an optional coating id, a substrate id, an identifier and a standard
 * designation, plus lists of cutting condition and workpiece material ids. It has no linked
 * properties, so every reference stays an id after LinkReferences.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "GRADE")]
    public class GRADE : Entity
    {
        public int? CoatingId { get; protected set; }
        public int[] CuttingConditionIds { get; protected set; }
        public string Identifier { get; protected set; }
        public string Standard_Designation { get; protected set; }
        public int SubstrateId { get; protected set; }
        public int[] WorkpieceMaterialIds { get; protected set; }


        public GRADE(int? coatingId, object[] cuttingConditionIds, string identifier, string standard_designation, int substrateId, object[] workpieceMaterialIds)
        {
            CoatingId = coatingId;
            // Both id lists must contain boxed ints only, and a null list throws.
            CuttingConditionIds = cuttingConditionIds.Select(x => (int)x).ToArray();
            Identifier = identifier;
            Standard_Designation = standard_designation;
            SubstrateId = substrateId;
            WorkpieceMaterialIds = workpieceMaterialIds.Select(x => (int)x).ToArray();
        }
    }
}
