/*
 * Two internal members, valued 0 and 1 by declaration order.
 */
namespace License
{
    internal enum EvaluationType
    {
        Trial_Days,
        Runtime_Minutes,
    }
}
