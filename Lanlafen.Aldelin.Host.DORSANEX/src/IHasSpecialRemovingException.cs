namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Служит для расширения базового поведения удаления и восстановления удаленных объектов. А именно, объект может переопределить генерацию штатного исключения, если его удаление затруднено.
    /// </summary>
    public interface IHasSpecialRemovingException
    {
        /// <summary>
        /// Lets an entity supply its own business exception when it is removed.
        /// </summary>
        global::DORSANEX.Core.Exceptions.BusinessException GetRemovingException();
    }
}
