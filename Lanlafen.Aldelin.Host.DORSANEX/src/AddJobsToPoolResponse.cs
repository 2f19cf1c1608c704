/*
 * Reports the outcome of adding jobs to a pool as a count of successes and a count of failures.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class AddJobsToPoolResponse
  {
    public int SuccessAddedCount { get; set; }
    public int FailAddedCount { get; set; }

    public AddJobsToPoolResponse(int success, int fail)
    {
      SuccessAddedCount = success;
      FailAddedCount = fail;
    }
  }
}
