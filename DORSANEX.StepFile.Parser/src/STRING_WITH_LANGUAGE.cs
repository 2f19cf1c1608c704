/*
 * Holds a STRING_WITH_LANGUAGE entity: the string contents and the id of its LANGUAGE entity.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "STRING_WITH_LANGUAGE")]
    public class STRING_WITH_LANGUAGE : Entity
    {
        public string Contents { get; set; }

        public int LanguageSpecificationId { get; set; }

        /// <summary>
        /// Starts out null; only LanguageSpecificationId is set by the constructor.
        /// </summary>
        public LANGUAGE LanguageSpecification { get; set; }

        public STRING_WITH_LANGUAGE(string contents, int languageSpecification)
        {
            this.Contents = contents;
            this.LanguageSpecificationId = languageSpecification;
        }
    }
}
