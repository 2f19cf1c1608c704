using System.Net.Http.Json;
using Lanlafen.DORSANEX.LicenseManagement;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace DORSANEX.Core.Tests;

public class LicenseTests
{
    [Fact]
    public async Task Validate_without_a_licence_answers_error()
    {
        await using var service = TestService.Start();

        var result = await service.Client.GetFromJsonAsync<ValidationResult>("License/validate");

        Assert.Equal(ValidationStatus.Error, result.Status);
        Assert.False(service.Services.GetRequiredService<ILicenseManager>().LicenseIsValid);
    }

    [Fact]
    public async Task Made_up_licence_is_refused_and_the_state_stays_invalid()
    {
        await using var service = TestService.Start();
        var manager = service.Services.GetRequiredService<ILicenseManager>();

        await Assert.ThrowsAsync<InvalidOperationException>(() => manager.InstallLicenseAsync("{\"Type\":3,\"KPI\":{\"Enabled\":\"True\"}}"));
        (await service.Client.PostAsJsonAsync("License/install", "made-up licence text")).EnsureSuccessStatusCode();

        Assert.Null(manager.GetLicenseFile());
        Assert.Equal(ValidationStatus.Error, manager.ValidateLicenseCommonFields("made-up licence text").Status);
        var result = await service.Client.GetFromJsonAsync<ValidationResult>("License/validate");
        Assert.Equal(ValidationStatus.Error, result.Status);
    }

    [Fact]
    public void The_predicate_given_to_AddLicense_decides_whether_the_module_is_enabled()
    {
        var validators = new ServiceCollection()
            .AddLicense("KPI", x => x.KPI.Enabled == "True")
            .BuildServiceProvider()
            .GetServices<ILicenseValidator>();
        var validator = Assert.Single(validators);

        var enabled = new License { Type = LicenseType.Production, KPI = { Enabled = "True" } };
        var disabled = new License { Type = LicenseType.Production, KPI = { Enabled = "False" } };

        Assert.Equal(ValidationStatus.Valid, Assert.Single(validator.ValidateFields(enabled)).Status);
        Assert.Equal(ValidationStatus.Error, Assert.Single(validator.ValidateFields(disabled)).Status);
        Assert.Equal(ValidationStatus.Error, Assert.Single(validator.ValidateFields(new License())).Status);
    }
}
