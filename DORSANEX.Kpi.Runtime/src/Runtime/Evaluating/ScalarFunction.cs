/*
 * Describes a plain numeric function: its name, a delegate that maps argument values to a result,
 * and argument-count bounds that stay null when they are not given.
 */
namespace DORSANEX.Kpi.Runtime.Evaluating;

public class ScalarFunction
{
    /// <summary>
    /// Name strings for the built-in scalar functions.
    /// </summary>
    public const string Min = @"min";
    public const string Max = @"max";
    public const string Abs = @"abs";
    public const string Floor = @"floor";
    public const string Ceil = @"ceil";
    public const string Round = @"round";

    public readonly string Name;
    public readonly int? MinArgNum;
    public readonly int? MaxArgNum;
    public readonly Func<double[], double> Call;

    public ScalarFunction(string name, Func<double[], double> call, int? minArgNum = null, int? maxArgNum = null)
    {
        Name = name;
        Call = call;
        MinArgNum = minArgNum;
        MaxArgNum = maxArgNum;
    }
}
