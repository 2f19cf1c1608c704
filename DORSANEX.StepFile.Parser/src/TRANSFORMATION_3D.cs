/*
 * Holds a TRANSFORMATION_3D entity as three direction ids and one point id. The constructor takes
 * them in the order direction1, direction2, point, direction3, and the matching object references
 * start out null.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "TRANSFORMATION_3D")]
    public class TRANSFORMATION_3D : Entity
    {
        public int Direction1Id { get; protected set; }

        public int Direction2Id { get; protected set; }

        public int PointId { get; protected set; }

        public int Direction3Id { get; protected set; }

        public DIRECTION Direction1 { get; protected set; }
        public DIRECTION Direction2 { get; protected set; }
        public CARTESIAN_POINT Point { get; protected set; }
        public DIRECTION Direction3 { get; protected set; }

        public TRANSFORMATION_3D(int direction1Id, int direction2Id, int pointId, int direction3Id)
        {
            this.Direction1Id = direction1Id;
            this.Direction2Id = direction2Id;
            this.PointId = pointId;
            this.Direction3Id = direction3Id;
        }
    }
}
