/*
 * Holds only the id of a job operation run.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis
{
	[JsonExcludeTypeInfo]
	public class JobOperationRunDetail
	{
		public long Id { get; set; }
	}
}
