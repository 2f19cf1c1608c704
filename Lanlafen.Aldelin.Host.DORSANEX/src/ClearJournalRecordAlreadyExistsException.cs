/*
 * Defines a business exception raised when a clear-journal record already exists for an entity.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class ClearJournalRecordAlreadyExistsException: BusinessException
    {

        #region Constructors

        /// <summary>
        /// The entity name fills the placeholder in the "clearJournalRecord0AlreadyExists"
        /// resource.
        /// </summary>
        public ClearJournalRecordAlreadyExistsException(string entityName)
            : base(ResourceManager.GetString("clearJournalRecord0AlreadyExists", entityName))
        {

        }

        #endregion
    }
}
