/*
 * Supplies an application uid string.
 */
namespace Lanlafen.Aldelin.Host.Security;

public interface IApplicationUidProvider
{
    public string GetUid();

    /// <summary>
    /// This member is internal, so only code in this assembly can call Initialize.
    /// </summary>
    internal void Initialize();
}
