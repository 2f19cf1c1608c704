namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// The work center already has an open personal shift of the employee named.
    /// </summary>
    public class PersonalShiftAlreadyOpenedExceptions : BusinessException
    {
        public PersonalShiftAlreadyOpenedExceptions(Equipment workCenter, DorsanexUser employee)
            : base(ResourceManager.GetString("PersonalShiftIsAlreadyOpened", workCenter.Name, employee.DisplayName))
        {
        }
    }
}
