/*
 * Links a model identifier to the digital file that defines it, the coordinate space it is defined
 * in and an optional description. The constructor stores ids only, and LinkReferences fills
 * Description, IsDefinedAs and IsDefinedIn from them.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "EXTERNAL_MODEL")]
    public class EXTERNAL_MODEL : Entity
    {
        #region Attributes

        public int? DescriptionId { get; protected set; }

        public int IsDefinedAsId { get; protected set; }

        public int IsDefinedInId { get; protected set; }

        public string ModelIdentifier { get; protected set; }

        #endregion

        #region Linked Entities

        public MULTI_LANGUAGE_STRING Description { get; protected set; }
        /// <summary>
        /// Casting the found entity to DIGITAL_FILE throws if the id points at an entity of another
        /// kind.
        /// </summary>
        public DIGITAL_FILE IsDefinedAs { get; protected set; }
        public CARTESIAN_COORDINATE_SPACE IsDefinedIn { get; protected set; }

        #endregion

        public EXTERNAL_MODEL(int? descriptionId, int isDefinedAsId, int isDefinedInId, string modelIdentifier)
        {
            DescriptionId = descriptionId;
            IsDefinedAsId = isDefinedAsId;
            IsDefinedInId = isDefinedInId;
            ModelIdentifier = modelIdentifier;
        }
    }
}
