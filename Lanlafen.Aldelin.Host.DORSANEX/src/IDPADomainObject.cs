/*
 * Declares an ORM entity interface, marked EntityInterface and extending IEntity, that exposes a
 * read-only id, an integer version id, the creation time and the creator id.
 */
using System;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [EntityInterface]
    public interface IDPADomainObject : IEntity
    {

        #region Public properties
        long Id
        {
            get;
        }

        int VersionId
        {
            get;
        }

        DateTime CreatedOn
        {
            get;
        }

        long CreatedBy
        {
            get;
        }
        #endregion
    }
}
