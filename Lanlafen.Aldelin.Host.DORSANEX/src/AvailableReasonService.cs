/*
 * Decides which reasons of four kinds (downtime, overtime, operation run suspend, underproduction)
 * each structural unit allows, where a unit can either keep its own list or inherit the list from
 * its parent. GetAvailableReasons is the core: it climbs the ParentUnit chain while the per-type
 * use-parent flag is set, and every other method builds on it. An Enterprise never counts as
 * inheriting, so the climb always stops at one. The equipment-facing methods filter the full
 * reference book by the inherited set when the matching filtration setting is on. Attach, Detach,
 * Update and ResetEnterpriseSettings change the flags and own lists that this climb reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class AvailableReasonService : IAvailableReasonService
    {
        /// <summary>
        /// Filtration flags are read through this object on every equipment query, so they are not
        /// cached by this service.
        /// </summary>
        private readonly DorsanexSettings dorsanexSettings;
        /// <summary>
        /// Only used to translate the error message thrown by Update; the constructor does not
        /// check it for null.
        /// </summary>
        private readonly ILocalizationService localizer;

        /// <summary>
        /// Returns a new snapshot of the four filtration flags, built from the settings at the time
        /// of the call.
        /// </summary>
        public AvailableReasonSystemSettings GetSystemSettings()
        {
            return new AvailableReasonSystemSettings(this.dorsanexSettings);
        }

        /// <summary>
        /// Turns an inheriting unit into one with its own list, seeded with what it inherited until
        /// now. The own list is cleared first because the copy below appends with AddRange. The
        /// lookup starts at ParentUnit, so the owner's own flag does not affect which list is
        /// copied.
        /// </summary>
        public void DetachFromParent(IStructuralUnit owner, AvailableReasonType type)
        {
            if(owner == null)
            {
                throw new InvalidOperationException("Owner is null. Reason detaching is impossible");
            }

            switch(type)
            {
                case AvailableReasonType.DowntimeReason:
                    owner.AvailableDowntimeReasons.Clear();
                    owner.UseParentDowntimeReasons = false;
                    break;
                case AvailableReasonType.OvertimeReason:
                    owner.AvailableOvertimeReasons.Clear();
                    owner.UseParentOvertimeReasons = false;
                    break;
                case AvailableReasonType.OperationRunSuspendReason:
                    owner.AvailableOperationRunSuspendReasons.Clear();
                    owner.UseParentOperationRunSuspendReasons = false;
                    break;
                case AvailableReasonType.UnderproductionReason:
                    owner.AvailableUnderproductionReasons.Clear();
                    owner.UseParentUnderproductionReasons = false;
                    break;
                default:
                    throw new NotSupportedException($"AvailableReasonType {type} is not supported");
            }

            // Example: the owner inherits through a workshop from an Enterprise whose list is {1,
            // 2}; the climb stops at the Enterprise and the owner ends up holding {1, 2}. If
            // ParentUnit is null, or the chain ends without a unit that keeps its own list, null
            // comes back and the owner keeps an empty list.
            var reasons = GetAvailableReasons(owner.ParentUnit, type, out _);

            if (reasons != null)
            {
                // The parent's collection is typed by its base class here, so each branch casts
                // the items back to the concrete reason type that the owner's collection holds.
                switch (type)
                {
                    case AvailableReasonType.DowntimeReason:
                        owner.AvailableDowntimeReasons.AddRange(reasons.Cast<ReferenceBookReasonsOfDowntime>());
                        break;
                    case AvailableReasonType.OvertimeReason:
                        owner.AvailableOvertimeReasons.AddRange(reasons.Cast<ReferenceBookReasonsOfOvertime>());
                        break;
                    case AvailableReasonType.OperationRunSuspendReason:
                        owner.AvailableOperationRunSuspendReasons.AddRange(reasons.Cast<OperationRunSuspendReason>());
                        break;
                    case AvailableReasonType.UnderproductionReason:
                        owner.AvailableUnderproductionReasons.AddRange(reasons.Cast<UnderproductionReason>());
                        break;
                    default:
                        throw new NotSupportedException($"AvailableReasonType {type} is not supported");
                }
            }
        }

        /// <summary>
        /// The own list is cleared because, once the flag is set, GetAvailableReasons skips this
        /// unit and never reads its own list.
        /// </summary>
        public void AttachToParent(IStructuralUnit owner, AvailableReasonType type)
        {
            if(owner == null)
            {
                throw new InvalidOperationException("Owner is null. Reason attaching is impossible");
            }

            // An Enterprise is rejected because GetUseParentReasons ignores the flag for it, so
            // attaching could never take effect.
            if(owner is Enterprise)
            {
                throw new InvalidOperationException("Owner is Enterprise. Reason attaching is impossible");
            }

            switch(type)
            {
                case AvailableReasonType.DowntimeReason:
                    owner.AvailableDowntimeReasons.Clear();
                    owner.UseParentDowntimeReasons = true;
                    break;
                case AvailableReasonType.OvertimeReason:
                    owner.AvailableOvertimeReasons.Clear();
                    owner.UseParentOvertimeReasons = true;
                    break;
                case AvailableReasonType.OperationRunSuspendReason:
                    owner.AvailableOperationRunSuspendReasons.Clear();
                    owner.UseParentOperationRunSuspendReasons = true;
                    break;
                case AvailableReasonType.UnderproductionReason:
                    owner.AvailableUnderproductionReasons.Clear();
                    owner.UseParentUnderproductionReasons = true;
                    break;
                default:
                    throw new NotSupportedException($"AvailableReasonType {type} is not supported");
            }
        }

        /// <summary>
        /// Returns every downtime reason when filtration is off, whatever the equipment's setting.
        /// When it is on, only ids from the equipment's effective list (its own, or inherited up
        /// the chain) are kept. Results are sorted by ascending SortOrder.
        /// </summary>
        public ReasonDto[] GetAvailableDowntimeReasons(long equipmentId)
        {
            var equipment = Query.Single<Equipment>(equipmentId);
            var js = Query.All<ReferenceBookReasonsOfDowntime>();
            if(this.dorsanexSettings.DowntimeReasonFiltration.Value)
            {
                // The ids are materialized into an array so that the Where below tests against a
                // fixed list of values.
                var availableReasonsIds = GetAvailableReasons(equipment, AvailableReasonType.DowntimeReason, out _).Select(c => c.Id).ToArray();
                js = js.Where(c => availableReasonsIds.Contains(c.Id));
            }

            return js.OrderBy(x => x.SortOrder)
                     .Select(x => new ReasonDto
                                  {
                                      Id = x.Id, Name = x.Name, Color = x.Color,
                                  }).ToArray();
        }

        /// <summary>
        /// Same pattern as GetAvailableDowntimeReasons, for suspend reasons and their own
        /// filtration setting.
        /// </summary>
        public ReasonDto[] GetAvailableSuspendReasons(long equipmentId)
        {
            var equipment = Query.Single<Equipment>(equipmentId);
            var js = Query.All<OperationRunSuspendReason>();
            if(this.dorsanexSettings.OperationRunSuspendReasonFiltration.Value)
            {
                var availableReasonsIds = GetAvailableReasons(equipment, AvailableReasonType.OperationRunSuspendReason, out _).Select(c => c.Id).ToArray();
                js = js.Where(c => availableReasonsIds.Contains(c.Id));
            }

            return js.OrderBy(x => x.SortOrder)
                     .Select(x => new ReasonDto
                                  {
                                      Id = x.Id, Name = x.Name, Color = x.Color,
                                  }).ToArray();
        }

        /// <summary>
        /// Same pattern as GetAvailableDowntimeReasons, for overtime reasons and their own
        /// filtration setting.
        /// </summary>
        public ReasonDto[] GetAvailableOvertimeReasons(long equipmentId)
        {
            var equipment = Query.Single<Equipment>(equipmentId);
            var js = Query.All<ReferenceBookReasonsOfOvertime>();
            if(this.dorsanexSettings.OvertimeReasonFiltration.Value)
            {
                var availableReasonsIds = GetAvailableReasons(equipment, AvailableReasonType.OvertimeReason, out _).Select(c => c.Id).ToArray();
                js = js.Where(c => availableReasonsIds.Contains(c.Id));
            }

            return js.OrderBy(x => x.SortOrder)
                     .Select(x => new ReasonDto
                                  {
                                      Id = x.Id, Name = x.Name, Color = x.Color,
                                  }).ToArray();
        }

        /// <summary>
        /// Same pattern as GetAvailableDowntimeReasons, for underproduction reasons and their own
        /// filtration setting.
        /// </summary>
        public ReasonDto[] GetAvailableUnderproductionReasons(long equipmentId)
        {
            var equipment = Query.Single<Equipment>(equipmentId);
            var js = Query.All<UnderproductionReason>();
            if (this.dorsanexSettings.UnderproductionReasonFiltration.Value)
            {
                var availableReasonsIds = GetAvailableReasons(equipment, AvailableReasonType.UnderproductionReason, out _).Select(c => c.Id).ToArray();
                js = js.Where(c => availableReasonsIds.Contains(c.Id));
            }

            return js.OrderBy(x => x.SortOrder)
                     .Select(x => new ReasonDto
                                  {
                                      Id = x.Id, Name = x.Name, Color = x.Color,
                                  }).ToArray();
        }

        /// <summary>
        /// Returns the whole reference book for the type, typed as the shared base class so that
        /// Get can handle all four kinds with one code path.
        /// </summary>
        private IQueryable<OrderedReferenceBook> GetAllReasons(AvailableReasonType reasonType)
        {
            switch (reasonType)
            {
                case AvailableReasonType.DowntimeReason:
                    return Query.All<ReferenceBookReasonsOfDowntime>();
                case AvailableReasonType.OvertimeReason:
                    return Query.All<ReferenceBookReasonsOfOvertime>();
                case AvailableReasonType.OperationRunSuspendReason:
                    return Query.All<OperationRunSuspendReason>();
                case AvailableReasonType.UnderproductionReason:
                    return Query.All<UnderproductionReason>();
                default:
                    throw new NotSupportedException($"AvailableReasonType {reasonType} is not supported");
            }
        }

        /// <summary>
        /// Lists the entire reference book for the type, with each entry marked as available or not
        /// for the owner, and reports where the effective list comes from.
        /// </summary>
        public AvailableReasonStoreDto Get(IStructuralUnit owner, AvailableReasonType type)
        {
            if(owner == null)
            {
                throw new ArgumentNullException(nameof(owner));
            }

            // A null result, meaning no unit in the chain keeps its own list, becomes an empty
            // array, so every reason is then marked not available.
            var reasons = GetAvailableReasons(owner, type, out var reasonOwner) ?? Array.Empty<OrderedReferenceBook>();
            var availableReasonIds = reasons.Select(c => c.Id).ToArray();

            var model = GetAllReasons(type);
            var data = model.Select(c => new AvailableReasonDto(c, availableReasonIds.Contains(c.Id))).ToArray();

            // Both fields come from comparing owner with reasonOwner, not from reading the flag.
            // Example: a machine that inherits from its Enterprise gets the Enterprise's name and
            // UseParentReasons true. If the machine inherits but has no parent, reasonOwner is the
            // machine itself, so the result is null and false.
            return new AvailableReasonStoreDto
                   {
                       InheritedFromName = (owner != reasonOwner) ? reasonOwner.Name : null,
                       UseParentReasons = (owner != reasonOwner) && !(owner is Enterprise),
                       Reasons = data,
                   };
        }

        /// <summary>
        /// Replaces the owner's own list so that it contains exactly reasonIds. A non-Enterprise
        /// unit that still inherits is refused with a translated error; callers must
        /// DetachFromParent first. An Enterprise whose flag is set, as ResetEnterpriseSettings
        /// leaves it, simply has the flag cleared.
        /// </summary>
        public void Update(IStructuralUnit owner, AvailableReasonType type, long[] reasonIds)
        {
            long[] existingAvailableReasonIds = null;

            switch (type)
            {
                case AvailableReasonType.DowntimeReason:
                    if(owner.UseParentDowntimeReasons)
                    {
                        if(owner is Enterprise)
                        {
                            owner.UseParentDowntimeReasons = false;
                        }
                        else
                        {
                            throw new InvalidOperationException(this.localizer.Translate("updateAvailableReasonsError"));
                        }
                    }

                    existingAvailableReasonIds = owner.AvailableDowntimeReasons.Select(c => c.Id).ToArray();
                    break;
                case AvailableReasonType.OvertimeReason:
                    if(owner.UseParentOvertimeReasons)
                    {
                        if(owner is Enterprise)
                        {
                            owner.UseParentOvertimeReasons = false;
                        }
                        else
                        {
                            throw new InvalidOperationException(this.localizer.Translate("updateAvailableReasonsError"));
                        }
                    }

                    existingAvailableReasonIds = owner.AvailableOvertimeReasons.Select(c => c.Id).ToArray();
                    break;
                case AvailableReasonType.OperationRunSuspendReason:
                    if(owner.UseParentOperationRunSuspendReasons)
                    {
                        if(owner is Enterprise)
                        {
                            owner.UseParentOperationRunSuspendReasons = false;
                        }
                        else
                        {
                            throw new InvalidOperationException(this.localizer.Translate("updateAvailableReasonsError"));
                        }
                    }

                    existingAvailableReasonIds = owner.AvailableOperationRunSuspendReasons.Select(c => c.Id).ToArray();
                    break;
                case AvailableReasonType.UnderproductionReason:
                    if(owner.UseParentUnderproductionReasons)
                    {
                        if(owner is Enterprise)
                        {
                            owner.UseParentUnderproductionReasons = false;
                        }
                        else
                        {
                            throw new InvalidOperationException(this.localizer.Translate("updateAvailableReasonsError"));
                        }
                    }

                    existingAvailableReasonIds = owner.AvailableUnderproductionReasons.Select(c => c.Id).ToArray();
                    break;
                default:
                    throw new NotSupportedException($"AvailableReasonType {type} is not supported");
            }

            // The difference is computed by id, so entries present on both sides are left alone.
            // Example: existing {1, 2, 3} and requested {2, 4} give toRemove {1, 3} and toAdd {4}.
            var toRemove = existingAvailableReasonIds.Where(c => !reasonIds.Contains(c)).ToArray();
            var toAdd = reasonIds.Where(c => !existingAvailableReasonIds.Contains(c)).ToArray();

            RemoveReasons(owner, type, toRemove);
            AddReasons(owner, type, toAdd);
        }

        /// <summary>
        /// Climbs from unit toward the root while the unit inherits for this type. Returns the own
        /// collection of the first unit that does not inherit, and reports that unit through
        /// reasonOwner. Example: a machine that inherits, under a workshop that inherits, under an
        /// Enterprise stops at the Enterprise.
        /// </summary>
        public IEnumerable<OrderedReferenceBook> GetAvailableReasons(IStructuralUnit unit, AvailableReasonType type, out IStructuralUnit reasonOwner)
        {
            // Tracks the last unit passed over while climbing, so that reasonOwner is still
            // meaningful when the chain runs out.
            var first = unit;
            while(unit != null && this.GetUseParentReasons(unit, type))
            {
                first = unit;
                unit = unit.ParentUnit;
            }

            // Reached when unit was null from the start or the chain ended above the last
            // inheriting unit. Callers treat the null as "no list".
            if(unit == null)
            {
                reasonOwner = first;
                return null;
            }

            reasonOwner = unit;

            switch (type)
            {
                case AvailableReasonType.DowntimeReason:
                    return unit.AvailableDowntimeReasons;
                case AvailableReasonType.OvertimeReason:
                    return unit.AvailableOvertimeReasons;
                case AvailableReasonType.OperationRunSuspendReason:
                    return unit.AvailableOperationRunSuspendReasons;
                case AvailableReasonType.UnderproductionReason:
                    return unit.AvailableUnderproductionReasons;
                default:
                    throw new NotSupportedException($"AvailableReasonType {type} is not supported");
            }
        }

        /// <summary>
        /// The matches are copied with ToArray before any Remove call, so the collection is not
        /// modified while it is being enumerated. Ids not present in the list are ignored.
        /// </summary>
        private void RemoveReasons(IStructuralUnit owner, AvailableReasonType type, long[] ids)
        {
            switch (type)
            {
                case AvailableReasonType.DowntimeReason:
                    var existingDowntimeReasons = owner.AvailableDowntimeReasons.Where(c => ids.Contains(c.Id)).ToArray();
                    foreach(var c in existingDowntimeReasons)
                    {
                        owner.AvailableDowntimeReasons.Remove(c);
                    }
                    break;
                case AvailableReasonType.OvertimeReason:
                    var existingOvertimeReasons = owner.AvailableOvertimeReasons.Where(c => ids.Contains(c.Id)).ToArray();
                    foreach (var c in existingOvertimeReasons)
                    {
                        owner.AvailableOvertimeReasons.Remove(c);
                    }
                    break;
                case AvailableReasonType.OperationRunSuspendReason:
                    var existingOperationRunSuspendReasons = owner.AvailableOperationRunSuspendReasons.Where(c => ids.Contains(c.Id)).ToArray();
                    foreach (var c in existingOperationRunSuspendReasons)
                    {
                        owner.AvailableOperationRunSuspendReasons.Remove(c);
                    }

                    break;
                case AvailableReasonType.UnderproductionReason:
                    var existingUnderproductionReasons = owner.AvailableUnderproductionReasons.Where(c => ids.Contains(c.Id)).ToArray();
                    foreach (var c in existingUnderproductionReasons)
                    {
                        owner.AvailableUnderproductionReasons.Remove(c);
                    }
                    break;
                default:
                    throw new NotSupportedException($"AvailableReasonType {type} is not supported");
            }
        }

        /// <summary>
        /// Loads the reason entities by id from the reference book. An id with no matching record
        /// adds nothing, and a repeated id in ids still matches its record only once.
        /// </summary>
        private void AddReasons(IStructuralUnit owner, AvailableReasonType type, long[] ids)
        {
            switch (type)
            {
                case AvailableReasonType.DowntimeReason:
                    var reasonsOfDowntimes = Query.All<ReferenceBookReasonsOfDowntime>().Where(c => ids.Contains(c.Id));
                    owner.AvailableDowntimeReasons.AddRange(reasonsOfDowntimes);
                    break;
                case AvailableReasonType.OvertimeReason:
                    var reasonsOfOvertimes = Query.All<ReferenceBookReasonsOfOvertime>().Where(c => ids.Contains(c.Id));
                    owner.AvailableOvertimeReasons.AddRange(reasonsOfOvertimes);
                    break;
                case AvailableReasonType.OperationRunSuspendReason:
                    var reasonsOfOperationRunSuspendReasons = Query.All<OperationRunSuspendReason>().Where(c => ids.Contains(c.Id));
                    owner.AvailableOperationRunSuspendReasons.AddRange(reasonsOfOperationRunSuspendReasons);
                    break;
                case AvailableReasonType.UnderproductionReason:
                    var reasonsOfUnderproductionReasons = Query.All<UnderproductionReason>().Where(c => ids.Contains(c.Id));
                    owner.AvailableUnderproductionReasons.AddRange(reasonsOfUnderproductionReasons);
                    break;
                default:
                    throw new NotSupportedException($"AvailableReasonType {type} is not supported");
            }
        }

        /// <summary>
        /// Returns false for an Enterprise whatever its flag says, which is what ends the climb in
        /// GetAvailableReasons at an Enterprise.
        /// </summary>
        private bool GetUseParentReasons(IStructuralUnit unit, AvailableReasonType type)
        {
            if(unit is Enterprise)
            {
                return false;
            }

            switch (type)
            {
                case AvailableReasonType.DowntimeReason:
                    return unit.UseParentDowntimeReasons;
                case AvailableReasonType.OvertimeReason:
                    return unit.UseParentOvertimeReasons;
                case AvailableReasonType.OperationRunSuspendReason:
                    return unit.UseParentOperationRunSuspendReasons;
                case AvailableReasonType.UnderproductionReason:
                    return unit.UseParentUnderproductionReasons;
                default:
                    throw new NotSupportedException($"AvailableReasonType {type} is not supported");
            }
        }

        /// <summary>
        /// Sets the Enterprise's own list to the entire reference book for the type. The flag is
        /// also set to true, but GetUseParentReasons ignores it for an Enterprise; a later Update
        /// clears it again.
        /// </summary>
        public void ResetEnterpriseSettings(long id, AvailableReasonType reasonType)
        {
            var enterprise = Query.SingleOrDefault<Enterprise>(id);
            switch (reasonType)
            {
                case AvailableReasonType.DowntimeReason:
                    enterprise.UseParentDowntimeReasons = true;
                    // The list is cleared before AddRange so that reasons already present are not
                    // added a second time.
                    enterprise.AvailableDowntimeReasons.Clear();
                    enterprise.AvailableDowntimeReasons.AddRange(Query.All<ReferenceBookReasonsOfDowntime>());
                    break;
                case AvailableReasonType.OvertimeReason:
                    enterprise.UseParentOvertimeReasons = true;
                    enterprise.AvailableOvertimeReasons.Clear();
                    enterprise.AvailableOvertimeReasons.AddRange(Query.All<ReferenceBookReasonsOfOvertime>());
                    break;
                case AvailableReasonType.OperationRunSuspendReason:
                    enterprise.UseParentOperationRunSuspendReasons = true;
                    enterprise.AvailableOperationRunSuspendReasons.Clear();
                    enterprise.AvailableOperationRunSuspendReasons.AddRange(Query.All<OperationRunSuspendReason>());
                    break;
                case AvailableReasonType.UnderproductionReason:
                    enterprise.UseParentUnderproductionReasons = true;
                    enterprise.AvailableUnderproductionReasons.Clear();
                    enterprise.AvailableUnderproductionReasons.AddRange(Query.All<UnderproductionReason>());
                    break;
                default:
                    throw new NotSupportedException($"AvailableReasonType {reasonType} is not supported");
            }
        }

        /// <summary>
        /// The settings are required and checked for null, while the localizer is stored as given.
        /// </summary>
        public AvailableReasonService(DorsanexSettings dorsanexSettings, ILocalizationService localizer)
        {
            this.dorsanexSettings = dorsanexSettings ?? throw new ArgumentNullException(nameof(dorsanexSettings));
            this.localizer = localizer;
        }
    }
}
