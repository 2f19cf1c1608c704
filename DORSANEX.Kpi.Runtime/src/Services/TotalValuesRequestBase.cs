/*
 * Provides lazy, cycle-checked evaluation of named variables for total-value requests.
 * CreateValuesDictionary wraps each variable in a memoized evaluator guarded by a stack of the
 * names currently being evaluated. InitNameToVariableMap, InitVariablesGetter and
 * InitEvaluationContext must run before any evaluator is invoked, because evaluators read the name
 * map, resolve referenced variables through VariableNameToResultBuilder and push onto the chain.
 * ValidateForAggregation uses the same machinery to check one variable before its aggregation is
 * requested.
 */
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime.Evaluating;
using DORSANEX.Kpi.Runtime.Parsing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace DORSANEX.Kpi.Services
{
    internal class TotalValuesRequestBase
    {
        /// <summary>
        /// Names of the variables currently being evaluated, innermost on top.
        /// InitEvaluationContext replaces it, and calling an evaluator before that dereferences
        /// null.
        /// </summary>
        private Stack<string> variablesChain;
        protected string evaluatedVariable;

        protected Dictionary<string, VariableFormulaEval> NameToVariableMap { get; private set; }
        /// <summary>
        /// Given the referencing variable's name, returns a resolver for other variable names.
        /// Unknown names become an error result attributed to the referencing variable.
        /// </summary>
        protected Func<string, Func<string, EvaluationResult>> VariableNameToResultBuilder { get; private set; }

        public EvaluationResult ValidateForAggregation(VariableFormulaEval variableFormula, VariableFormulaEval[] variables)
        {
            this.InitNameToVariableMap(variables);

            var values = this.CreateValuesDictionary(
                variables,
                v => v.Expression == null
                ? new EvaluationResult(AggregateValuesResult.Empty)
                : Utility.ValidateAggregation(
                    v.Name,
                    v.Expression,
                    this.VariableNameToResultBuilder(v.Name),
                    (variableName, agg) =>
                    {
                        // Each aggregation met during validation resolves its name first, so
                        // unknown names still fail. It then returns an aggregated-variable
                        // invocation error when variableFormula is derived, and an empty value
                        // when it is basic.
                        _ = GetVariableFormula(variableName);
                        return variableFormula.Expression != null
                            ? new(variableFormula.Name, new AggregationFunctionAggregatedVariableInvocationException())
                            : new(AggregateValuesResult.Empty);
                    }));

            this.InitVariablesGetter(values);
            // The getter is set before the context, and both are set before the evaluator is
            // called at the next step.
            this.InitEvaluationContext(variableFormula);

            return values[variableFormula.Name]();
        }

        [Conditional("DEBUG")]
        protected void AssertNoReRequest()
        {
            if (this.NameToVariableMap != null)
            {
                throw new InvalidOperationException("TotalValuesRequest can not be reused");
            }
        }

        protected void InitNameToVariableMap(VariableFormulaEval[] variables)
        {
            // Duplicate variable names make ToDictionary throw ArgumentException.
            this.NameToVariableMap = variables.ToDictionary(v => v.Name, v => v);
        }

        protected void InitVariablesGetter(Dictionary<string, Func<EvaluationResult>> values)
        {
            this.VariableNameToResultBuilder = name => v =>
            {
                try
                {
                    return values.GetOrThrowUnknownVariableException(v)();
                }
                catch (UnknownVariableException e)
                {
                    return new EvaluationResult(name, e);
                }
            };
        }

        protected VariableFormulaEval GetVariableFormula(string variableName)
        {
            return this.NameToVariableMap.GetOrThrowUnknownVariableException(variableName);
        }

        protected Dictionary<string, Func<EvaluationResult>> CreateValuesDictionary(VariableFormulaEval[] variables, Func<VariableFormulaEval, EvaluationResult> getValue)
        {
            return variables.ToDictionary(variable => variable.Name, variable =>
            {
                // Lazy memoizes each variable once per dictionary, so a shared dependency is
                // computed only once. A stored parse error is returned without evaluating, and
                // exceptions from getValue become error results for this variable.
                var evaluator = new Lazy<EvaluationResult>(() =>
                {
                    if (variable.ParsingException != null)
                    {
                        return new EvaluationResult(variable.Name, variable.ParsingException);
                    }
                    try
                    {
                        return getValue(variable);
                    }
                    catch (Exception e)
                    {
                        return new EvaluationResult(variable.Name, e);
                    }
                });

                return (Func<EvaluationResult>)(() =>
                {
                    try
                    {
                        // The cycle check runs before the Lazy is touched, so a re-entrant call
                        // returns an error instead of reaching Lazy.Value recursively, which would
                        // throw. For A referencing B referencing A, the chain A, B, A is reported.
                        // Pushing before the check keeps the finally Pop balanced on every path.
                        var hasCircularDependency = variablesChain.Contains(variable.Name);
                        variablesChain.Push(variable.Name);
                        if (hasCircularDependency)
                        {
                            var exception = new CircularDependencyException(variablesChain.ToArray());
                            return new EvaluationResult(variable.Name, exception);
                        }

                        return evaluator.Value;
                    }
                    finally
                    {
                        variablesChain.Pop();
                    }
                });
            });
        }

        protected void InitEvaluationContext(VariableFormulaEval v)
        {
            this.evaluatedVariable = v.Name;
            this.variablesChain = new();
        }
    }
}
