/*
 * Extends the generic comparison for SharedEventInfo by also comparing each event's embedded
 * contracts EventInfo, whose data is held in parallel Names and Values arrays. After the base
 * check passes, SharedEventsAreEquals runs the requested Class and Number checks. It then compares
 * either every named value or only the requested names left over after the base class took the
 * ones matching SharedEventInfo properties. The mode is fixed at construction: passing no names
 * selects the every-value mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Contracts.Compare
{
    public class SharedEventInfoComparator : EventInfoComparator<SharedEventInfo>
    {
        private readonly bool checkEveryValue;
        private readonly Func<Lanlafen.DORSANEX.Contracts.EventInfo, Lanlafen.DORSANEX.Contracts.EventInfo, bool> underlyingServerEventsAreEquals;

        private static readonly Dictionary<string, Func<Lanlafen.DORSANEX.Contracts.EventInfo, Lanlafen.DORSANEX.Contracts.EventInfo, bool>>
            serverEventsComparators = new()
        {
            [nameof(EventInfo.Class)] = (left, right) => left.Class == right.Class,
            [nameof(EventInfo.Number)] = (left, right) => left.Number == right.Number,
        };

        /// <summary>
        /// Values count as equal when both are null, when both are sequences with equal elements in
        /// order (strings included, compared char by char), or when Equals holds. Boxed values of
        /// different types, such as int 1 and long 1, are not equal.
        /// </summary>
        private bool AreEquals(object leftValue, object rightValue)
        {
            if (leftValue is null || rightValue is null)
            {
                if (leftValue != rightValue)
                    return false;
            }
            else if (leftValue is IEnumerable left && rightValue is IEnumerable right)
            {
                if (!left.Cast<object>().SequenceEqual(right.Cast<object>()))
                    return false;
            }
            else
            {
                if (!leftValue.Equals(rightValue))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Pairs Names[i] with Values[i], so Values needs at least as many entries as Names, and
        /// duplicate names make ToDictionary throw. Null Names yields an empty dictionary.
        /// </summary>
        private Dictionary<string, object> AsDictionary(Lanlafen.DORSANEX.Contracts.EventInfo serverEvent) => 
            (serverEvent.Names ?? Array.Empty<string>())
            .Select((name, idx) => (name, value: serverEvent.Values[idx]))
            .ToDictionary(x => x.name, x => x.value);

        /// <summary>
        /// The check ignores order: when the lengths are equal and the names are unique, every left
        /// name must exist on the right with an equal value, so Names [a, b] and [b, a] with
        /// matching values compare equal.
        /// </summary>
        private bool EachOfServerEventsValuesAreEqual(Lanlafen.DORSANEX.Contracts.EventInfo left,
            Lanlafen.DORSANEX.Contracts.EventInfo right)
        {
            if (left.Names.Length != right.Names.Length)
                return false;

            var rightValues = AsDictionary(right);
            
            for (var i = 0; i < left.Names.Length; i++)
            {
                var leftName = left.Names[i];
                if (!rightValues.TryGetValue(leftName, out var rightValue))
                    return false;

                var leftValue = left.Values[i];
                if (!AreEquals(leftValue, rightValue))
                    return false;
            }

            return true;
        }
        
        private bool SpecificServerEventsValuesAreEquals(Lanlafen.DORSANEX.Contracts.EventInfo left,
            Lanlafen.DORSANEX.Contracts.EventInfo right)
        {
            var rightValues = AsDictionary(right);
            var leftValues = AsDictionary(left);

            // Class and Number are handled by underlyingServerEventsAreEquals, so they are skipped
            // here.
            var notCommonProperties = propertiesToCompare.Except(serverEventsComparators.Keys);
            foreach (var property in notCommonProperties)
            {
                var leftHasntProperty = true;
                var rightHasntProperty = true;
                
                if (rightValues.TryGetValue(property, out var rightProperty))
                    rightHasntProperty = false;
                if (leftValues.TryGetValue(property, out var leftProperty))
                    leftHasntProperty = false;

                // A name missing from both events is ignored, and a name present in only one makes
                // the events unequal. Example: when Speed is requested, left Speed=5 against a
                // right event without Speed returns false.
                if (!leftHasntProperty && !rightHasntProperty)
                    if (!AreEquals(leftProperty, rightProperty))
                        return false;

                if (leftHasntProperty != rightHasntProperty)
                    return false;
            }

            return true;
        }

        private bool SharedEventsAreEquals(Lanlafen.DORSANEX.Contracts.EventInfo left, Lanlafen.DORSANEX.Contracts.EventInfo right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (left is null || right is null)
                return false;

            if (!underlyingServerEventsAreEquals(left, right))
                return false;

            // The same Names array, plus the same Values array unless Names is null, needs no
            // element comparison; two null Names arrays also end here.
            if (ReferenceEquals(left.Names, right.Names) && (left.Names is null || ReferenceEquals(left.Values, right.Values)))
                return true;

            // Only one side has names, so the value sets cannot match.
            if (left.Names is null || right.Names is null)
                return false;

            return checkEveryValue
                ? EachOfServerEventsValuesAreEqual(left, right)
                : SpecificServerEventsValuesAreEquals(left, right);
        }

        protected override bool SpecificPropertiesAreEquals(SharedEventInfo left, SharedEventInfo right)
        {
            if (!base.SpecificPropertiesAreEquals(left, right))
                return false;
            
            return SharedEventsAreEquals(left.EventInfo, right.EventInfo);
        }

        /// <summary>
        /// Without names the base receives rootProperties only, not the declared SharedEventInfo
        /// properties that the base default would add.
        /// </summary>
        public SharedEventInfoComparator(params string[] propertiesToCompare) 
            : base(propertiesToCompare is not null && propertiesToCompare.Any() 
                ? propertiesToCompare
                : rootProperties)
        {
            {
                // This reads the constructor parameter, not the field, so it is true only when the
                // caller gave no names.
                checkEveryValue = propertiesToCompare is not {Length: > 0};

                // Only comparators whose key survived the base constructor's removal of matched
                // property names are kept; with none left, All returns true.
                var underlyingComparators = serverEventsComparators
                    .Where(x => this.propertiesToCompare.Contains(x.Key))
                    .Select(x => x.Value)
                    .ToArray();
                
                underlyingServerEventsAreEquals = (left, right) => 
                    underlyingComparators.All(propertyIsEqual => propertyIsEqual.Invoke(left, right));
            }
        }
    }
}
