/*
 * Tree node for a function call, holding v and the argument expressions. Both are passed to the
 * interpreter's Function method without being evaluated.
 */
namespace DORSANEX.Kpi.Runtime.Parsing;

public class Function : IExpression
{
    private readonly string v;
    private readonly IExpression[] values;

    public Function(string v, IExpression[] values)
    {
        this.v = v;
        this.values = values;
    }

    public T GetValue<T>(IInterpretator<T> interpretator)
    {
        return interpretator.Function(this.v, this.values);
    }
}
