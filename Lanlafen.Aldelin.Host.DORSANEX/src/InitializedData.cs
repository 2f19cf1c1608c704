/*
 * Persisted record identified by a non-empty name. The unique index allows only one record per
 * name.
 */
using System;
using System.Collections.Immutable;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot, Index(nameof(Name), Unique = true)]
public class InitializedData : DORSANEXDomainObject
{
    [Field, NotNullOrEmptyConstraint]
    public string Name { get; set; }

    public InitializedData(string name)
    {
        Name = name;
    }
}
