/*
 * Identifies a job operation run by its id alone.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse;

[JsonExcludeTypeInfo]
public class JobOperationRunDetail
{
    public long Id { get; set; }
}
