/*
 * Defines a business exception naming the task for which rights are lacking, using localized text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class InsufficientRightsException: BusinessException
    {

        public InsufficientRightsException(string task)
            : base(ResourceManager.GetString("insufficientRights0", task))
        { }
    }
}
