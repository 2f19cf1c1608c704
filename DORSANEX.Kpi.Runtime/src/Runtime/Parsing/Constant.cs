/*
 * Leaf node holding a numeric literal. Interpreters receive the raw double through Constant.
 */
namespace DORSANEX.Kpi.Runtime.Parsing;

public class Constant : IExpression
{
    private readonly double value;

    public Constant(double value)
    {
        this.value = value;
    }

    public T GetValue<T>(IInterpretator<T> interpretator)
    {
        return interpretator.Constant(this.value);
    }
}
