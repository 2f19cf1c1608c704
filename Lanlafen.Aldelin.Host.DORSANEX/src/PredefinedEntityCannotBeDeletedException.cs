namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using Lanlafen.Orm;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// A predefined entity flagged Undeletable was removed (DORSANEXDomainObject.OnRemoving).
    /// </summary>
    public class PredefinedEntityCannotBeDeletedException : ObjectLocalizableException
    {
        public override string GetMessage(string titledObjectText)
        {
            return ResourceManager.GetString("predefinedEntityXCannotBeDeleted", titledObjectText);
        }

        #region Constructors

        public PredefinedEntityCannotBeDeletedException(Key objectKey)
            : base(objectKey)
        {
        }

        #endregion
    }
}
