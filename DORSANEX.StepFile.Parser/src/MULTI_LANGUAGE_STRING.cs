/*
 * Holds a MULTI_LANGUAGE_STRING entity. It keeps the id of its primary string and the ids of its
 * additional strings, while the matching object references start out null.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "MULTI_LANGUAGE_STRING")]
    public class MULTI_LANGUAGE_STRING : Entity
    {
        public int[] AdditionalLanguageStringIds { get; set; }

        public int PrimaryLanguageStringId { get; set; }

        public STRING_WITH_LANGUAGE[] AdditionalLanguageStrings { get; set; }

        /// <summary>
        /// The setter is private and the constructor does not set this, so it stays null.
        /// </summary>
        public STRING_WITH_LANGUAGE PrimaryLanguageString { get; private set; }

        public MULTI_LANGUAGE_STRING(object[] additionalLanguageString, int primaryLanguageString)
        {
            // Every element must be a boxed int or the cast throws, and a null array makes Select
            // throw.
            this.AdditionalLanguageStringIds = additionalLanguageString.Select(x => (int)x).ToArray();
            this.PrimaryLanguageStringId = primaryLanguageString;
        }
    }
}
