/*
 * Creates, updates and removes shift targets described by XML, matched to stored targets by
 * external identifier. The public create and update methods run Validate first and then delegate
 * to the "WithoutValidation" variants. Create builds a new target for the user found by personnel
 * number, and update overwrites an existing target's operator and dates. Both then reconcile the
 * target's items against the XML targets. Exact matches are kept, close matches are edited in
 * place, unmatched XML targets become new items and leftover stored items are removed.
 */
using AutoMapper.Configuration.Annotations;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Security;
using DORSANEX.Core.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using JobOperation = Lanlafen.Aldelin.Host.DORSANEX.Job;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class ShiftTargetTaskService : IShiftTargetTaskService
    {
        private readonly IEquipmentStaffService equipmentStaffService;
        private readonly IUserStore userStore;
        private readonly IDatabaseContext dbContext;

        /// <summary>
        /// Unlike CreateOrUpdateShiftTarget, does not check whether a target with this external
        /// identifier already exists.
        /// </summary>
        public ShiftTarget CreateShiftTarget(ShiftTargetXml shiftTargetXml)
        {
            Validate(shiftTargetXml);
            return CreateShiftTargetWithoutValidation(shiftTargetXml);
        }

        public ShiftTarget CreateOrUpdateShiftTarget(ShiftTargetXml shiftTargetXml)
        {
            Validate(shiftTargetXml);
            // Chooses update when a target with this external identifier is found, and create
            // otherwise.
            return XmlTaskHelper.GetShiftTarget(shiftTargetXml.ExternalIdentifier) is not null
                ? UpdateShiftTargetWithoutValidation(shiftTargetXml)
                : CreateShiftTargetWithoutValidation(shiftTargetXml);
        }

        public ShiftTarget UpdateShiftTarget(ShiftTargetXml shiftTargetXml)
        {
            Validate(shiftTargetXml);
            return UpdateShiftTargetWithoutValidation(shiftTargetXml);
        }

        public void RemoveShiftTarget(string externalIdentifier)
        {
            XmlTaskHelper.GetShiftTargetOrThrow(externalIdentifier).Remove();
        }

        private ShiftTarget CreateShiftTargetWithoutValidation(ShiftTargetXml shiftTargetXml)
        {
            // The operator is the user whose personnel number the XML gives, looked up among
            // DorsanexUser records.
            var shiftTarget = new ShiftTarget(
                XmlTaskHelper.GetUserByPersonnelNumberOrThrow(shiftTargetXml.PersonnelNumber, this.userStore.GetUsersQuery<DorsanexUser>()),
                shiftTargetXml.StartDate,
                shiftTargetXml.EndDate,
                shiftTargetXml.ExternalIdentifier);
            UpdateShiftTargetItems(shiftTarget, shiftTargetXml);

            return shiftTarget;
        }

        private ShiftTarget UpdateShiftTargetWithoutValidation(ShiftTargetXml shiftTargetXml)
        {
            var shiftTarget = XmlTaskHelper.GetShiftTargetOrThrow(shiftTargetXml.ExternalIdentifier);
            var oldUser = XmlTaskHelper.GetUserByPersonnelNumberOrThrow(shiftTargetXml.PersonnelNumber, this.userStore.GetUsersQuery<DorsanexUser>());
            // The operator is replaced with whichever user the XML names now; the external
            // identifier is reassigned the same value it was looked up by.
            shiftTarget.Operator = oldUser;
            shiftTarget.Start = shiftTargetXml.StartDate;
            shiftTarget.End = shiftTargetXml.EndDate;
            shiftTarget.ExternalIdentifier = shiftTargetXml.ExternalIdentifier;
            UpdateShiftTargetItems(shiftTarget, shiftTargetXml);
            return shiftTarget;
        }

        private void UpdateShiftTargetItems(ShiftTarget shiftTarget, ShiftTargetXml shiftTargetXml)
        {
            TargetXml[] targetsFromXml = shiftTargetXml.Targets;
            // Working copy of the stored items: each item matched to an XML target is taken out,
            // so no stored item serves two targets, and whatever is left at the end is deleted.
            List<ShiftTargetItem> shiftTargetItemsFromDb = shiftTarget.Items.ToList();

            List<TargetXml> unmatchedTargets = new List<TargetXml>();
            foreach (var targetXml in targetsFromXml)
            {
                // An exact match on operation, start, end and quantity is tried before the tiered
                // search, so an identical stored item is kept untouched.
                var fullMatchedItemFromDb = GetFullMatchedItem(targetXml, shiftTargetItemsFromDb);

                if (fullMatchedItemFromDb is null)
                {
                    var bestMatchedItemFromDb = GetBestMatchedItem(targetXml, shiftTargetItemsFromDb);

                    if (bestMatchedItemFromDb is null)
                    {
                        unmatchedTargets.Add(targetXml);
                        continue;
                    }

                    // The chosen item already has the same operation, so overwriting start, end
                    // and quantity makes it equal the XML target. Example: stored (op1, 8–12, qty
                    // 10) against XML (op1, 8–12, qty 12) is picked at the start-and-end tier and
                    // becomes qty 12.
                    bestMatchedItemFromDb.Start = targetXml.StartDate;
                    bestMatchedItemFromDb.End = targetXml.EndDate;
                    bestMatchedItemFromDb.Quantity = targetXml.Quantity;
                    shiftTargetItemsFromDb.Remove(bestMatchedItemFromDb);

                    continue;
                }

                // An exact match needs no edit; it only leaves the working list so it survives the
                // final removal.
                shiftTargetItemsFromDb.Remove(fullMatchedItemFromDb);
            }

            // Only targets with no remaining item for the same operation get new items.
            CreateNewShiftTargetItems(shiftTarget, unmatchedTargets);

            // Stored items that no XML target claimed are deleted.
            shiftTargetItemsFromDb.ForEach(item => item.Remove());
        }

        private ShiftTargetItem GetFullMatchedItem(TargetXml targetXml, List<ShiftTargetItem> shiftTargetItems)
        {
            // The operation identifier is compared ordinally (case-sensitive) with the job's
            // external identifier; start, end and quantity must all be equal.
            return shiftTargetItems.FirstOrDefault(
                x => targetXml.OperationIdentifier.Equals(x.Job.ExternalIdentifier, StringComparison.Ordinal)
                && x.Start == targetXml.StartDate
                && x.End == targetXml.EndDate
                && x.Quantity == targetXml.Quantity);
        }

        /// <summary>
        /// 1. Item with operation and start and end
        /// 2. Item with operation and same start and quantity or end and quantity
        /// 3. Item with operation and same start or end or quantity
        /// 4. Item with operation
        /// </summary>
        private ShiftTargetItem GetBestMatchedItem(TargetXml targetXml, List<ShiftTargetItem> shiftTargetItems)
        {
            // Every tier below searches only items of the same operation, so null here means the
            // target will get a new item.
            var itemsWithSameOperation = shiftTargetItems.Where(item => targetXml.OperationIdentifier.Equals(item.Job.ExternalIdentifier, StringComparison.Ordinal)).ToList();

            if (itemsWithSameOperation.Count == 0)
            {
                return null;
            }

            var fullMatchedItem = itemsWithSameOperation.FirstOrDefault(
                item => item.Start == targetXml.StartDate
                && item.End == targetXml.EndDate);

            if (fullMatchedItem is not null)
            {
                return fullMatchedItem;
            }

            // && binds tighter than ||, so this matches start-and-quantity or end-and-quantity.
            var criticalMatchedItem = itemsWithSameOperation.FirstOrDefault(
                item => item.Start == targetXml.StartDate && item.Quantity == targetXml.Quantity
                || item.End == targetXml.EndDate && item.Quantity == targetXml.Quantity);

            if (criticalMatchedItem is not null)
            {
                return criticalMatchedItem;
            }

            var mediumMatchedItem = itemsWithSameOperation.FirstOrDefault(
                item => item.Start == targetXml.StartDate
                || item.End == targetXml.EndDate
                || item.Quantity == targetXml.Quantity);

            if (mediumMatchedItem is not null)
            {
                return mediumMatchedItem;
            }

            // When no field matches, the first item of the same operation is reused.
            return itemsWithSameOperation.First();
        }

        /// <summary>
        /// Concatenates operation identifier, internal start and end values and quantity with no
        /// separators, then hashes the UTF-8 bytes.
        /// </summary>
        private ulong GetHash(TargetXml targetXml)
        {
            var builder = new StringBuilder();
            builder.Append(targetXml.OperationIdentifier)
                .Append(targetXml.StartDateInternal)
                .Append(targetXml.EndDateInternal)
                .Append(targetXml.Quantity);
            return HashHelper.CalculateHash(Encoding.UTF8.GetBytes(builder.ToString()));
        }

        #region [UpdateShiftTargetItems]
        /// <summary>
        /// Collects the work centers where the user holds the Operator role and throws on the first
        /// job that has no equipment or whose equipment is not among them.
        /// </summary>
        private void EnsureOperatorCanDoJobs(DorsanexUser user, IEnumerable<JobOperation> jobs)
        {
            var allowedWorkCenterIds = this.equipmentStaffService.GetWorkCenterIds(EquipmentStaffRole.Operator, user.SID).ToHashSet();
            foreach (var job in jobs)
            {
                if (job.Equipment is null)
                {
                    throw new InvalidOperationException($"Operation with identifier '{job.ExternalIdentifier}' is not assigned to any work center.");
                }

                if (!allowedWorkCenterIds.Contains(job.Equipment.Id))
                {
                    throw new InvalidOperationException($"Operation with identifier '{job.ExternalIdentifier}' cannot be assigned to user '{user.PersonnelNumber}'. Access to work center is deny.");
                }
            }
        }
        #endregion

        /* Constructors */

        public ShiftTargetTaskService(IEquipmentStaffService equipmentStaffService, IUserStore userStore, IDatabaseContext dbContext)
        {
            this.equipmentStaffService = equipmentStaffService;
            this.userStore = userStore;
            this.dbContext = dbContext;
        }
    }
}
