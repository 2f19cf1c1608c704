/*
 * Business exception carrying the fixed message that no domain resolver is set.
 */
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.Base;

public class DomainResolverIsNotSetException : BusinessException
{
    public DomainResolverIsNotSetException() : base("Domain resolver is not set") { }
}
