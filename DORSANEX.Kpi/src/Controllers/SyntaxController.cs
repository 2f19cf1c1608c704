/*
 * Provides editor hints for the KPI formula syntax, namely function names and time suffixes, and
 * topologically sorts posted variable formulas by delegating to Utility. No authorization
 * attributes are declared here.
 */
using System.Linq;

using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime.Evaluating;

using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Kpi.Controllers
{
	[Route("api/[controller]")]
	public class SyntaxController : Controller
	{

		[HttpGet("functions")]
		public FunctionHint[] GetAvailableFunctions()
		{
			// Aggregating names come first, sorted and tagged "agg". Scalar and stateful function
			// names are then merged, sorted together and tagged "f", and Concat keeps any name
			// that appears in both dictionaries twice.
			return Utility.AggregatingFunctionNames.Order().Select(v => new FunctionHint(v, "agg")).Concat(
				EvaluationContext.ScalarFunctions.Keys.Concat(EvaluationContext.StatefulFunctions.Keys).
					Order().Select(v => new FunctionHint(v, "f"))).ToArray();
		}

		[HttpGet("getSuffixes")]
		public SuffixHint[] GetSuffixes()
		{
			return [
				new SuffixHint("sec", "time"),
				new SuffixHint("hr", "time"),
				new SuffixHint("min", "time"),
			];
		}

		[HttpPost("toposort")]
		public VariableDependencies TopologicalSort([FromBody] VariableFormula[] variableFormulas)
		{
			return Utility.TopologicalSort(variableFormulas);
		}

	}
}
