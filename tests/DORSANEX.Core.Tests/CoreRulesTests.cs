using DORSANEX.Core.Contracts;
using DORSANEX.Core.ExceptionHandling;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.CommandHandlers;
using DORSANEX.Core.Repository.Commands;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace DORSANEX.Core.Tests;

public class CoreRulesTests
{
    [Fact]
    public async Task Retry_gives_up_after_the_given_times_then_falls_back_and_counts_anew_per_call()
    {
        var calls = 0;
        var policy = Retry<int>.On<IOException>(2).Fallback<IOException>(_ => -1);
        Func<Task<int>> failing = () => { calls++; throw new IOException(); };

        Assert.Equal(-1, await policy.ExecuteAsync(failing));
        Assert.Equal(3, calls);
        Assert.Equal(-1, await policy.ExecuteAsync(failing));
        Assert.Equal(6, calls);

        // An exception the policy does not name is neither retried nor caught.
        calls = 0;
        await Assert.ThrowsAsync<InvalidOperationException>(() => policy.ExecuteAsync(() => { calls++; throw new InvalidOperationException(); }));
        Assert.Equal(1, calls);
    }

    [Fact]
    public void Localizer_falls_back_to_the_default_culture_then_to_the_key()
    {
        var services = new ServiceCollection();
        services.AddDorsanexLocalization();
        services.AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>));
        var localizer = services.BuildServiceProvider().GetRequiredService<ILocalizationService<LocalizationResources>>();

        using var scope = new LocalizationScope(LocalizationManager.Ru);

        Assert.Equal("Привет", localizer.Translate("greeting"));
        Assert.Equal("English only", localizer.Translate("onlyInEnglish"));
        Assert.Equal("missingKey", localizer.Translate("missingKey"));
    }

    private sealed class Counter : IIdContainer
    {
        public long Id { get; init; }
        public int Value { get; set; }
    }

    /// <summary>Stores one counter and hands out a fresh copy on each read, as a database does.</summary>
    private sealed class CounterRepository : IRepository<Counter>
    {
        public int Stored;
        public Counter Get(long id) => new() { Id = id, Value = Stored };
        public Counter Update(Counter entity) { Stored = entity.Value; return entity; }
        public IQueryable<Counter> Get() => throw new NotSupportedException();
        public bool TryGet(long id, out Counter entity) => throw new NotSupportedException();
        public void Delete(long id) => throw new NotSupportedException();
        public Counter Add(Counter entity) => throw new NotSupportedException();
        public Counter[] Get(long[] idArray) => throw new NotSupportedException();
        public Counter[] Update(Counter[] dtoArray) => throw new NotSupportedException();
        public void Delete(long[] idList) => throw new NotSupportedException();
        public void Delete(Counter[] entities) => throw new NotSupportedException();
    }

    [Fact]
    public void An_executed_update_returns_the_entity_as_it_was_stored()
    {
        var repository = new CounterRepository { Stored = 1 };

        var result = new UpdateEntityCommandHandler<Counter>(repository).Execute(RepositoryCommands.Update(new Counter { Id = 7 }, x => x.Value++));

        Assert.Equal(2, repository.Stored);
        Assert.Equal(2, result.Dto.Value);
    }
}
