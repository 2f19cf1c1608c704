namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// The output would bring a job's accepted, undefined or rejected quantity below zero.
    /// </summary>
    public class NegativeProductionProhibited : BusinessException
    {
        public NegativeProductionProhibited()
            : base(ResourceManager.GetString("NegativeProductionProhibited"))
        {
        }
    }
}
