/*
 * Builds an expression tree for a C-style for loop. The loop variable is assigned the initial
 * value once. Then each pass tests the condition, runs the body and then the increment, and breaks
 * out when the condition is false.
 */
using System.Linq.Expressions;

namespace DORSANEX.Adapter.Core.Host;

public static class DorsanexExpression
{
    public static Expression For(
             ParameterExpression loopVar,
             Expression initValue,
             Expression condition,
             Expression increment,
             Expression loopContent)
    {
        var initAssign = Expression.Assign(loopVar, initValue);
        var breakLabel = Expression.Label("LoopBreak");

        // The loop variable is declared by this block, so it exists only inside the returned
        // expression. If the condition is false at first, the body never runs.
        var loop = Expression.Block([loopVar],
            initAssign,
            Expression.Loop(
                Expression.IfThenElse(
                    condition,
                    Expression.Block(loopContent, increment),
                    Expression.Break(breakLabel)
                ),
                breakLabel
            )
        );
        return loop;
    }
}
