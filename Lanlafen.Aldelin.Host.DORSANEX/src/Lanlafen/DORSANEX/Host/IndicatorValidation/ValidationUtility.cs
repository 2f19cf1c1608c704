/*
 * Provides value equality for channel state snapshots and for queued validation events, plus the
 * rule that derives an event's timestamp. The state overloads share EqualsNullAtLeastOneOf for
 * null handling. ControlProgramState equality passes its version id arrays to the long[] overload.
 * ValidationEvent equality first requires equal timestamps and identical runtime types, then
 * dispatches to a type-specific EqualsInternal. GetTimestamp maps each supported record type to a
 * DateTimeOffset and throws on any other type.
 */
using DORSANEX.Adapter.Dto;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    using Adapter = global::Lanlafen.Aldelin.Host.DORSANEX.Adapter;

    public static class ValidationUtility
    {
        public static bool Equals(ControlProgramState? left, ControlProgramState? right)
        {
            if (EqualsNullAtLeastOneOf(left, right, out bool equals))
                return equals;
            // Uses the long[] overload, so suitable version ids that differ only in order still
            // count as equal.
            return left.RecordId == right.RecordId && left.Name == right.Name && left.VersionId == right.VersionId && Equals(left.SuitableVersionIds, right.SuitableVersionIds);
        }

        public static bool Equals(SubprogramState? left, SubprogramState? right)
        {
            if (EqualsNullAtLeastOneOf(left, right, out bool equals))
                return equals;
            return left.Name == right.Name && left.RecordId == right.RecordId && left.SubprogramId == right.SubprogramId;
        }

        /// <summary>
        /// Compares the arrays as multisets. Different lengths fail at once; otherwise both are
        /// sorted and compared element by element. For example, [3,1,1] equals [1,1,3] but not
        /// [1,3,3].
        /// </summary>
        public static bool Equals(long[]? left, long[]? right)
        {
            if (EqualsNullAtLeastOneOf(left, right, out bool equals))
                return equals;
            if (left.Length != right.Length)
                return false;
            IOrderedEnumerable<long> orderedLeft = left.OrderBy(value => value);
            IOrderedEnumerable<long> orderedRight = right.OrderBy(value => value);
            return orderedLeft.SequenceEqual(orderedRight);           
        }

        /// <summary>
        /// Returns true when nulls already decide the answer, setting equals to true if both are
        /// null and to false if exactly one is. Returns false only when both are non-null, which
        /// NotNullWhen(false) tells the compiler so callers may dereference without warnings.
        /// </summary>
        private static bool EqualsNullAtLeastOneOf<T>([NotNullWhen(false)] T? left, [NotNullWhen(false)] T? right, out bool equals)
        {
            equals = default;
            if (left == null && right == null)
            {
                equals = true;
                return true;
            }
            if (left == null || right == null)
                return true;
            return false;
        }

        public static bool Equals(ValidationEvent left, ValidationEvent right)
        {
            object leftEvent = left.Event;
            object rightEvent = right.Event;
            if (left.Timestamp != right.Timestamp)
                return false;
            // The casts in the switch below depend on this check, because the right event is cast
            // to the left event's type.
            if (leftEvent.GetType() != rightEvent.GetType())
                return false;
            // Any event type not listed here throws an Exception rather than returning false.
            return leftEvent switch
            {
                IndicatorSimpleModel leftIndicator => EqualsInternal(leftIndicator, (IndicatorSimpleModel)rightEvent),
                Adapter.IndicatorValueInfo leftIndicatorValue => EqualsInternal(leftIndicatorValue, (Adapter.IndicatorValueInfo)rightEvent),
                EquipmentStateRecordModel leftWorkCenterState => EqualsInternal(leftWorkCenterState, (EquipmentStateRecordModel)rightEvent),
                ProcessingProgramRecordModel leftControlProgramState => EqualsInternal(leftControlProgramState, (ProcessingProgramRecordModel)rightEvent),
                SubProgramRecordDto leftSubProgramState => EqualsInternal(leftSubProgramState, (SubProgramRecordDto)rightEvent),
                ValidationTerminated leftValidationTerminated => EqualsInternal(leftValidationTerminated, (ValidationTerminated)rightEvent),
                _ => throw new Exception($"Unexpected event type: {leftEvent.GetType()}")
            };
        }

        /// <summary>
        /// Indicator events match on id alone, so two events for the same indicator with the same
        /// timestamp are equal even if other fields differ.
        /// </summary>
        private static bool EqualsInternal(IndicatorSimpleModel left, IndicatorSimpleModel right)
        {
            return left.Id == right.Id;
        }

        private static bool EqualsInternal(Adapter.IndicatorValueInfo left, Adapter.IndicatorValueInfo right)
        {
            return left.IndicatorId == right.IndicatorId;
        }

        private static bool EqualsInternal(EquipmentStateRecordModel left, EquipmentStateRecordModel right)
        {
            // EndDate matches when both values are absent, or when both are present and equal.
            return left.Id == right.Id && left.StartDate == right.StartDate && (left.EndDate.HasValue == right.EndDate.HasValue
                && (!left.EndDate.HasValue || left.EndDate.Value == right.EndDate.Value));
        }

        private static bool EqualsInternal(ProcessingProgramRecordModel left, ProcessingProgramRecordModel right)
        {
            // Every identifying field is compared, so a change to any of them, including the end
            // date, makes the records different.
            return left.Id == right.Id && left.DriverIdentifier == right.DriverIdentifier && left.Number == right.Number && left.MainProgram == right.MainProgram
                            && left.ControlProgramVersionId == right.ControlProgramVersionId && left.StartDate == right.StartDate
                            && left.EndDate.HasValue == right.EndDate.HasValue
                            && (!left.EndDate.HasValue || left.EndDate.Value == right.EndDate.Value);
        }

        private static bool EqualsInternal(SubProgramRecordDto left, SubProgramRecordDto right)
        {
            return left.Id == right.Id && left.SubProgramName == right.SubProgramName && left.DriverId == right.DriverId && left.Channel == right.Channel && left.Start == right.Start
                && left.EndDate.HasValue == right.EndDate.HasValue && (!left.EndDate.HasValue || left.EndDate.Value == right.EndDate.Value);
        }

        private static bool EqualsInternal(ValidationTerminated left, ValidationTerminated right)
        {
            return left.IndicatorId == right.IndicatorId;
        }

        /// <summary>
        /// For records with an EndDate, subtracting 1 ms and adding 2 ms gives the end plus 1 ms.
        /// Otherwise the result is the start plus 2 ms. For example, a record ending at
        /// 10:00:00.000 yields 10:00:00.001, while an open record starting then yields
        /// 10:00:00.002. Apart from ValidationTerminated, every result is converted to local time.
        /// </summary>
        public static DateTimeOffset GetTimestamp(object obj)
        {
            return obj switch
            {
                Adapter.IndicatorValueInfo validationEvent => validationEvent.Value.TimeStamp.ToLocalTime(),
                EquipmentStateRecordModel validationEvent
                      => validationEvent.EndDate.HasValue ? validationEvent.EndDate.Value.AddMilliseconds(-1).AddMilliseconds(2).ToLocalTime()
                                                                : validationEvent.StartDate.AddMilliseconds(2).ToLocalTime(),
                ProcessingProgramRecordModel validationEvent
                      => validationEvent.EndDate.HasValue ? validationEvent.EndDate.Value.AddMilliseconds(-1).AddMilliseconds(2).ToLocalTime()
                                                                : validationEvent.StartDate.AddMilliseconds(2).ToLocalTime(),
                SubProgramRecordDto validationEvent
                      => validationEvent.EndDate.HasValue ? validationEvent.EndDate.Value.AddMilliseconds(-1).AddMilliseconds(2).ToLocalTime()
                                                                : validationEvent.Start.AddMilliseconds(2).ToLocalTime(),
                JobActionBaseDto validationEvent
                      => validationEvent.ActionTime.ToLocalTime(),
                ValidationTerminated validationEvent => validationEvent.Timestamp,
                _ => throw new Exception($"Unexpected event type: {obj.GetType()}")
            };
        }
    }
}
