/*
 * Leaf expression node holding a double; GetValue hands the stored number to the interpretator's
 * Constant method.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Constant : IExpression
{
    private readonly double value;

    public Constant(double value)
    {
        this.value = value;
    }

    public T GetValue<T>(IInterpretator<T> interpretator)
    {
        return interpretator.Constant(value);
    }
}
