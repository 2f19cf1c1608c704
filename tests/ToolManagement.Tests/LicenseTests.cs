using Lanlafen.DORSANEX.LicenseManagement;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ToolManagement.Tests;

public class LicenseTests
{
    [Fact]
    public async Task Without_a_licence_validation_fails_and_the_module_predicate_decides_on_ToolManagement()
    {
        await using var service = new ToolManagementService();

        var result = await service.GetAsync("License/validate");
        Assert.Equal((int)ValidationStatus.Error, (int)result["status"]);

        // What runs once a licence is accepted: the service's own predicate over the licence's
        // ToolManagement section.
        var validator = Assert.Single(service.Services.GetServices<ILicenseValidator>());
        var enabled = new License { Type = LicenseType.Production, ToolManagement = { Enabled = "True" } };
        var disabled = new License { Type = LicenseType.Production, ToolManagement = { Enabled = "False" }, KPI = { Enabled = "True" } };
        Assert.Equal(ValidationStatus.Valid, Assert.Single(validator.ValidateFields(enabled)).Status);
        Assert.Equal(ValidationStatus.Error, Assert.Single(validator.ValidateFields(disabled)).Status);
    }
}
