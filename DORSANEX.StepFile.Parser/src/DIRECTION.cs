/*
 * Stores a direction as coordinates, reusing the float conversion of CARTESIAN_POINT.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DIRECTION")]
    public class DIRECTION : CARTESIAN_POINT
    {
        public DIRECTION(object[] coordinates) : base(coordinates) { }
    }
}
