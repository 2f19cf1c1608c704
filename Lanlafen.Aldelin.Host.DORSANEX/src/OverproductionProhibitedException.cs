namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// The output would exceed the job's planned quantity where the overproduction setting forbids it.
    /// </summary>
    public class OverproductionProhibitedException : BusinessException
    {
        public OverproductionProhibitedException()
            : base(ResourceManager.GetString("OverproductionProhibited"))
        {
        }
    }
}
