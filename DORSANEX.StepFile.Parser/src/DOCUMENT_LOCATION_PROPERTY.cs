/*
 * Holds a location name, which EXTERNAL_FILE_ID_AND_LOCATION and DOCUMENT_REPRESENTATION refer to
 * by id.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DOCUMENT_LOCATION_PROPERTY")]
    public class DOCUMENT_LOCATION_PROPERTY : Entity
    {
        public string LocationName { get; protected set; }

        public DOCUMENT_LOCATION_PROPERTY(string locationName)
        {
            LocationName = locationName;
        }
    }
}
