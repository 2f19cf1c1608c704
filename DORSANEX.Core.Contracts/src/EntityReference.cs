/*
 * Wraps a long Id to satisfy IIdContainer.
 */
namespace DORSANEX.Core.Contracts
{
    public class EntityReference : IIdContainer
    {
        public long Id { get; private set; }

        public EntityReference(long id)
        {
            this.Id = id;
        }

        /// <summary>
        /// Leaves Id at its default of zero.
        /// </summary>
        public EntityReference()
        {
        }
    }
}
