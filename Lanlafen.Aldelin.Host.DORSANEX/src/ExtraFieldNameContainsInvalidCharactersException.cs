/*
 * Defines a business exception that lists the characters an extra field name must not contain.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System.Collections.Generic;
    using System.Linq;
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class ExtraFieldNameContainsInvalidCharactersException: BusinessException
    {
        #region Constructors

        /// <summary>
        /// Duplicates are removed and each character is bracketed, so the input 'a', '#', 'a'
        /// yields "[ a ] ,[ # ]" as the second placeholder.
        /// </summary>
        public ExtraFieldNameContainsInvalidCharactersException(string fieldName, IEnumerable<char> invalidCharacters)
            : base(ResourceManager.GetString("extraFieldName0ContainsInvalidCharacters", fieldName, 
                string.Join(" ,", invalidCharacters.Distinct().Select(x => $"[ {x} ]"))))
        {

        }

        #endregion
    }
}
