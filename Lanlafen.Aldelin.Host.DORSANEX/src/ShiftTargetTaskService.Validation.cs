using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using JobOperation = Lanlafen.Aldelin.Host.DORSANEX.Job;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class ShiftTargetTaskService
    {
        /// <summary>
        /// Checks the whole plan: an identifier, a period and targets are required; each target needs
        /// a positive quantity, a period and a known operation; no target may repeat another; and the
        /// operator must be staffed on every operation's work center. The first failure throws.
        /// </summary>
        private void Validate(ShiftTargetXml shiftTargetXml)
        {
            if (string.IsNullOrWhiteSpace(shiftTargetXml.ExternalIdentifier))
            {
                throw new InvalidOperationException("Shift target identifier is not specified.");
            }

            if (shiftTargetXml.StartDate >= shiftTargetXml.EndDate)
            {
                throw new InvalidOperationException($"Shift target '{shiftTargetXml.ExternalIdentifier}': start date must be less than end date.");
            }

            if (shiftTargetXml.Targets == null || shiftTargetXml.Targets.Length == 0)
            {
                throw new InvalidOperationException($"Shift target '{shiftTargetXml.ExternalIdentifier}' has no targets.");
            }

            var hashes = new HashSet<ulong>();
            foreach (var targetXml in shiftTargetXml.Targets)
            {
                if (targetXml.StartDate >= targetXml.EndDate)
                {
                    throw new InvalidOperationException($"Target of operation '{targetXml.OperationIdentifier}': start date must be less than end date.");
                }

                if (targetXml.Quantity <= 0m)
                {
                    throw new InvalidOperationException($"Target of operation '{targetXml.OperationIdentifier}': quantity must be positive.");
                }

                if (!hashes.Add(GetHash(targetXml)))
                {
                    throw new InvalidOperationException($"Target of operation '{targetXml.OperationIdentifier}' is repeated.");
                }
            }

            var operationIdentifiers = shiftTargetXml.Targets.Select(x => x.OperationIdentifier).Distinct().ToArray();
            var jobs = Query.All<JobOperation>().Where(x => operationIdentifiers.Contains(x.ExternalIdentifier)).ToArray();
            var missing = operationIdentifiers.Except(jobs.Select(x => x.ExternalIdentifier), StringComparer.Ordinal).FirstOrDefault();
            if (missing != null)
            {
                throw new InvalidOperationException($"Operation with identifier '{missing}' not found.");
            }

            var user = XmlTaskHelper.GetUserByPersonnelNumberOrThrow(shiftTargetXml.PersonnelNumber, this.userStore.GetUsersQuery<DorsanexUser>());
            EnsureOperatorCanDoJobs(user, jobs);
        }

        /// <summary>
        /// One item per target, for the operation the target names.
        /// </summary>
        private void CreateNewShiftTargetItems(ShiftTarget shiftTarget, List<TargetXml> targets)
        {
            foreach (var targetXml in targets)
            {
                var job = Query.All<JobOperation>().Single(x => x.ExternalIdentifier == targetXml.OperationIdentifier);
                _ = new ShiftTargetItem(job, shiftTarget, targetXml.StartDate, targetXml.EndDate, targetXml.Quantity);
            }
        }
    }
}
