namespace DORSANEX.Audit.Services;

/// <summary>
/// A save service whose adds of records that belong together run one at a time.
/// </summary>
public interface IThreadSafeSaveService<T> : ISaveService<T>
{
}
