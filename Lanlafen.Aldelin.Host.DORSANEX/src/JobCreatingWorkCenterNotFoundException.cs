namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// Jobs were to be created on work centers that don't exist or that the user may not see; the
    /// message names their ids.
    /// </summary>
    public class JobCreatingWorkCenterNotFoundException : BusinessObjectNotFoundException
    {
        public JobCreatingWorkCenterNotFoundException(long[] workCenterIds)
            : base(ResourceManager.GetString("equipmentIdXNotFound", string.Join(", ", workCenterIds)))
        {
        }
    }
}
