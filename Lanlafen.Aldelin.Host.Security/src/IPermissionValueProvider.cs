/*
 * Pairs a permission PID with a typed value that can be read and written.
 */
namespace Lanlafen.Aldelin.Host.Security;

public interface IPermissionValueProvider<T>
{
    string PID { get; }

    T Value { get; set; }
}
