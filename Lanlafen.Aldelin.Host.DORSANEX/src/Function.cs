/*
 * Expression node for a named function call; GetValue forwards the name and the unevaluated
 * argument array to the interpretator's Function method.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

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
        return interpretator.Function(v, values);
    }
}
