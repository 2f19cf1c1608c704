/*
 * Builds an audit strategy for the data type described by an audit descriptor.
 */
using System.Collections.Concurrent;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IAuditStrategyFactory
    {
        IAuditStrategy Build<TData>(IAuditDescriptor<TData> auditDescriptor);
    }
}
