/*
 * Stores the unit references of a coordinate space as ids, which LinkReferences later turns into
 * the Units array.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "CARTESIAN_COORDINATE_SPACE")]
    public class CARTESIAN_COORDINATE_SPACE : Entity
    {
        #region Attributes

        public int[] UnitIds { get; protected set; }

        #endregion

        #region Linked Entities

        public UNIT[] Units { get; protected set; }

        #endregion

        public CARTESIAN_COORDINATE_SPACE(object[] unitIds)
        {
            // Each element must be a boxed int, because unboxing anything else throws
            // InvalidCastException.
            UnitIds = unitIds.Select(x => (int)x).ToArray();
        }
    }
}
