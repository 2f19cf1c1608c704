/*
 * Keeps a point's coordinates as floats.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "CARTESIAN_POINT")]
    public class CARTESIAN_POINT : Entity
    {
        public float[] Coordinates { get; protected set; }

        public CARTESIAN_POINT(object[] coordinates)
        {
            // Unboxing needs each element to be a boxed float, so a boxed double or int throws.
            Coordinates = coordinates.Select(x => (float)x).ToArray();
        }
    }
}
