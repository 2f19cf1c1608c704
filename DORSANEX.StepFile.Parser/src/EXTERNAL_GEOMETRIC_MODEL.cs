/*
 * Adds a model extent string to EXTERNAL_MODEL. GEOMETRIC_MODEL_RELATIONSHIP_WITH_TRANSFORMATION
 * refers to this type for both its related and its relating model.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "EXTERNAL_GEOMETRIC_MODEL")]
    public class EXTERNAL_GEOMETRIC_MODEL : EXTERNAL_MODEL
    {
        public string ModelExtent { get; protected set; }

        public EXTERNAL_GEOMETRIC_MODEL(int? descriptionId, int isDefinedAsId, int isDefinedInId, string modelIdentifier, string modelExtent)
            : base(descriptionId, isDefinedAsId, isDefinedInId, modelIdentifier)
        {
            ModelExtent = modelExtent;
        }
    }
}
