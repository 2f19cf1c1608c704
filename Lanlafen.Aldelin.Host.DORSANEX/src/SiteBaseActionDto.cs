/*
 * Base for site action notifications, carrying the site's id, name and owning enterprise id.
 * DriverIdentifier throws NotSupportedException whenever it is read.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <inheritdoc/>
    public abstract class SiteBaseActionDto : IStructuralUnitActionDto
    {
        /// <inheritdoc/>
        public long Id { get; private set; }
        /// <inheritdoc/>
        public string Name { get; private set; }
        /// <inheritdoc/>
        public Guid DriverIdentifier => throw new NotSupportedException();
        /// <inheritdoc/>
        public long EnterpriseId { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SiteBaseActionDto(Site site) : this(site.Id, site.Name, site.Enterprise.Id)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SiteBaseActionDto(long id, string name, long enterpriseId) : this(id)
        {
            // Id has already been set by the chained id-only constructor.
            Name = name;
            EnterpriseId = enterpriseId;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SiteBaseActionDto(long id)
        {
            // When used alone, as SiteRemovedActionDto does, this constructor leaves Name null and
            // EnterpriseId zero.
            Id = id;
        }
    }
}
