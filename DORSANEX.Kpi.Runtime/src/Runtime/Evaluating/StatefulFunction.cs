/*
 * Describes a function that keeps state across evaluations, with the names of the built-in ones
 * and its required argument-count bounds.
 */
namespace DORSANEX.Kpi.Runtime.Evaluating;

public class StatefulFunction
{
    public const string AvgWin = @"avgWin";
    public const string MinWin = @"minWin";
    public const string MaxWin = @"maxWin";
    public const string Diff = @"diff";
    public const string Gate = @"gate";

    public readonly string Name;
    /// <summary>
    /// TryPickStatefulFunction treats both bounds as inclusive.
    /// </summary>
    public readonly int MinArgNum;
    public readonly int MaxArgNum;

    public StatefulFunction(string name, int minArgNum, int maxArgNum)
    {
        Name = name;
        MinArgNum = minArgNum;
        MaxArgNum = maxArgNum;
    }
}
