/*
 * Contract for an evaluation context holding independent, input and output variables by name, with
 * formulas appended from an output name and variable factory, then reset or evaluated per driver
 * state.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.FormulaEvaluations;

public interface IEvaluationContext
{
  Dictionary<string, VariableContext> IndependentVariables { get; }

  Dictionary<string, VariableContext> InputVariables { get; }

  Dictionary<string, VariableContext> OutputVariables { get; }

  bool IndependentVariablesEvaluated { get; }

  void AppendFormula(string formula, string outputVariableName, Func<string, VariableContext> variableFactory);

  void Reset();

  void Evaluate(Guid driverStateIdentifier);
}
