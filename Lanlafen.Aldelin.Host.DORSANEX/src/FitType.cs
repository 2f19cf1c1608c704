/*
 * Curve fit kinds with explicit values. ChooseBest is 10, set apart from the models numbered 1 to
 * 5.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Тип аппроксимации. </summary>
    public enum FitType
    {
        Linear = 1,
        Exponential = 2,
        Logarithmic = 3,
        Polynomial = 4,
        Power = 5,
        ChooseBest = 10
    }
}
