/*
 * Expression node whose value comes from an interpreter it is passed.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IExpression
{
    T GetValue<T>(IInterpretator<T> interpretator);
}
