/*
 * Same record as CARTESIAN_COORDINATE_SPACE under its 3D entity name, with unit ids passed
 * straight to the base.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "CARTESIAN_COORDINATE_SPACE_3D")]
    public class CARTESIAN_COORDINATE_SPACE_3D : CARTESIAN_COORDINATE_SPACE
    {
        public CARTESIAN_COORDINATE_SPACE_3D(object[] unitIds) : base(unitIds) { }
    }
}
