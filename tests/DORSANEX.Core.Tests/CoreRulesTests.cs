using DORSANEX.Core.ExceptionHandling;
using DORSANEX.Core.Localization;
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
}
