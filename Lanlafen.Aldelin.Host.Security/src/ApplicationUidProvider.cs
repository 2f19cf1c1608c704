/*
 * Stores one identifier as an options row named "ApplicationUid": Initialize adds a random Guid
 * string once, and GetUid reads it back in a read-only scope. GetUid throws
 * InvalidOperationException if Initialize has not run against the same store.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Options;
using DORSANEX.Core.Repository;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <inheritdoc/>
  public class ApplicationUidProvider : IApplicationUidProvider
  {
    private const string OptionKey = "ApplicationUid";

    private readonly IInScopeExecutor<IRepository<ApplicationOptionsDto>> executor;
    /// <inheritdoc/>
    public string GetUid()
    {
      return executor.ExecuteRead(repository =>
      {
        ApplicationOptionsDto? dto =
          repository.Get().FirstOrDefault(x => x.Name == OptionKey)
          ?? throw new InvalidOperationException("ApplicationUid is not present");
        return dto.Value;
      });
    }

    private void SeedUid()
    {
      executor.Execute(repository =>
      {
        // Skipping an existing row keeps the identifier stable across repeated Initialize calls;
        // only the first call generates one.
        if (repository.Get().Any(x => x.Name == OptionKey))
          return;

        repository.Add(new ApplicationOptionsDto
        {
          Name = OptionKey,
          Value = Guid.NewGuid().ToString(),
        });
      });
    }

    /// <inheritdoc/>
    public void Initialize()
    {
      SeedUid();
    }

    public ApplicationUidProvider(IInScopeExecutor<IRepository<ApplicationOptionsDto>> executor)
    {
      this.executor = executor;
    }
  }
}
