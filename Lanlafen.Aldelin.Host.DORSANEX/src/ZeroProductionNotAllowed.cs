namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// An output with all three quantities zero.
    /// </summary>
    public class ZeroProductionNotAllowed : BusinessException
    {
        public ZeroProductionNotAllowed()
            : base(ResourceManager.GetString("ZeroProductionNotAllowed"))
        {
        }
    }
}
