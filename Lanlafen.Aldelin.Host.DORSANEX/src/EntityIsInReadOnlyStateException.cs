namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using Lanlafen.Orm;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// A read-only entity was changed or removed (CanBeReadOnlyManager).
    /// </summary>
    public class EntityIsInReadOnlyStateException : ObjectLocalizableException
    {
        public override string GetMessage(string titledObjectText)
        {
            return ResourceManager.GetString("entityXIsInReadOnlyState", titledObjectText);
        }

        #region Constructors

        public EntityIsInReadOnlyStateException(ICanBeReadOnly entity)
            : base((entity as Entity)?.Key)
        {
        }

        public EntityIsInReadOnlyStateException(Key objectKey)
            : base(objectKey)
        {
        }

        #endregion
    }
}
