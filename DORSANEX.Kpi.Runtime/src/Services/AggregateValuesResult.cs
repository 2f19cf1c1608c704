/*
 * Holds aggregated numbers keyed by tag plus one untagged value, and combines results value by
 * value. Both Apply methods compute the untagged slot from the inputs' untagged values. They
 * compute each tag found in any input from that input's value for the tag, falling back to the
 * input's untagged value when the tag is absent.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DORSANEX.Kpi.Runtime.Evaluating;

namespace DORSANEX.Kpi.Services {
	public class AggregateValuesResult {

		private readonly Dictionary<long, double> values = new Dictionary<long, double>();
		/// <summary>
		/// NaN stands for an untagged value that was never set.
		/// </summary>
		private double untaggedValue = double.NaN;

		public static AggregateValuesResult Empty { get; } = new AggregateValuesResult();

		private double GetWithUntaggedDefault(long? key) {
			if(!key.HasValue) {
				return untaggedValue;
			}
			return values.GetValueOrDefault(key.Value, untaggedValue);
		}

		public IEnumerable<long> Tags => values.Keys;

		public double Get(long? tag = null) {
			if(!tag.HasValue) {
				return untaggedValue;
			}
			// Unlike the combining methods, a missing tag reads as NaN here, not as the untagged
			// value.
			return values.GetValueOrDefault(tag.Value, double.NaN);
		}


		public AggregateValuesResult Apply(AggregateValuesResult second, Func<double, double, double> applicative) {
			double newUntaggedValue = applicative.Invoke(untaggedValue, second.untaggedValue);
			var result = new AggregateValuesResult() { untaggedValue = newUntaggedValue };
			var allKeys = second.values.Keys.Union(values.Keys);
			foreach(long key in allKeys) {
				// Example with addition: this has tag 1 = 2 and untagged 10, second has tag 2 = 3
				// and untagged 5; tag 1 gives 2+5=7, tag 2 gives 10+3=13, untagged gives 15.
				double lhs = this.GetWithUntaggedDefault(key);
				double rhs = second.GetWithUntaggedDefault(key);
				result.values[key] = applicative.Invoke(lhs, rhs);
			}
			return result;
		}

		public static AggregateValuesResult Constant(double value) {
			return new AggregateValuesResult() { untaggedValue = value };
		}

		public static AggregateValuesResult Create<T>(
			IEnumerable<T> sequence,
			Func<T, long?> tagSelector,
			Func<T, double> valueSelector
		) {
			var result = new AggregateValuesResult();
			foreach(var element in sequence) {
				var tagValue = tagSelector(element);
				var valueValue = valueSelector(element);
				// A repeated tag keeps the last element's value, and so does a repeated untagged
				// element.
				if(tagValue.HasValue) {
					result.values[tagValue.Value] = valueValue;
				}
				else {
					result.untaggedValue = valueValue;
				}
			}
			return result;
		}

		public static EvaluationResult Apply(IEnumerable<AggregateValuesResult> values, Func<double[], double> applicative) {
			var array = values.ToArray();
			var result = new AggregateValuesResult() {
				untaggedValue = applicative(array.Select(v => v.GetWithUntaggedDefault(null)).ToArray())
			};
			// Distinct ensures each tag is computed once, even when several inputs carry it.
			var tags = array.SelectMany(v => v.values.Keys).Distinct();
			foreach(var key in tags) {
				result.values[key] = applicative(array.Select(v => v.GetWithUntaggedDefault(key)).ToArray());
			}
			return result;
		}

	}
}
