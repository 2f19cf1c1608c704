/*
 * Keeps the JWT signing key as the application option "SecuritySigningKey". Initialize seeds it
 * once with a random GUID string and never overwrites an existing value. GetSecurityKey reads the
 * value on every call and throws InvalidOperationException when it is absent, so Initialize must
 * run first.
 */
using System.Text;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Options;
using DORSANEX.Core.Repository;
using Microsoft.IdentityModel.Tokens;

namespace Lanlafen.Aldelin.Host.Security.IdentityProviders;

public class SecuritySigningKeyProvider
{
    private const string OptionKey = "SecuritySigningKey";
    private readonly IInScopeExecutor<IRepository<ApplicationOptionsDto>> executor;

    private void SeedKey()
    {
        executor.Execute(repository =>
        {
            // An existing key is kept, so tokens signed earlier continue to validate.
            var keyExists = repository.Get().Any(x => x.Name == OptionKey);
            if (keyExists)
            {
                return;
            }
            
            repository.Add(new ApplicationOptionsDto
            {
                Name = OptionKey,
                Value = Guid.NewGuid().ToString(),
            });
        });
    }
        
    public void Initialize()
    {
        SeedKey();
    }

    public SecurityKey GetSecurityKey()
    {
        return executor.ExecuteRead(repository =>
        {
            var entry = repository.Get().FirstOrDefault(x => x.Name == OptionKey)
                        ?? throw new InvalidOperationException("SecuritySigningKey is not present");
            // The key bytes are the UTF-8 bytes of the GUID string: 36 characters give 36 bytes,
            // or 288 bits, which is enough for HS256.
            return new SymmetricSecurityKey(Encoding.UTF8.GetBytes(entry.Value));
        });
    }

    public SecuritySigningKeyProvider(IInScopeExecutor<IRepository<ApplicationOptionsDto>> executor)
    {
        this.executor = executor;
    }
}
