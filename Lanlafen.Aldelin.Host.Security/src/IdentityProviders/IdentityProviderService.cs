/*
 * Manages identity provider records through the ORM's Query API: grid listing, get, create, rename
 * and guarded delete. It also runs each provider's SCIM token lifecycle. GenerateToken stores a
 * fresh token GUID and issue date, RevokeToken clears both, and GetIdByClaims finds a provider
 * only while the token's GUID and identifier still match. Microsoft SSO settings are allowed for
 * at most one provider in total. Each save, and Initialize, copies the current settings into the
 * shared MicrosoftIdentitySettingsCache.
 */
using System.Linq.Expressions;
using DORSANEX.Core;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security.Authentication;

namespace Lanlafen.Aldelin.Host.Security.IdentityProviders;

public class IdentityProviderService
{
    /// <summary>
    /// This is an expression tree rather than a delegate, so Select in Get is composed into the
    /// query.
    /// </summary>
    private readonly Expression<Func<IdentityProvider, IdentityProviderDto>> map = x =>
        new IdentityProviderDto
        {
            Id = x.Id,
            Name = x.Name
        };

    private readonly Func<MicrosoftIdentitySettings, MicrosoftIdentitySettingsDto> mapSettings = x =>
        new MicrosoftIdentitySettingsDto()
        {
            ClientId = x.ClientId,
            TenantId = x.TenantId,
        };

    private readonly IdentityProviderTokenHandler tokenHandler;
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly IDateTimeOffsetProvider clock;
    private readonly MicrosoftIdentitySettingsCache microsoftIdentitySettingsCache;

    /// <summary>
    /// The left join keeps providers that have no SSO settings, giving them SsoEnabled false.
    /// ScimEnabled is true only while a non-empty token GUID is stored.
    /// </summary>
    public GridRequestResult<IdentityProviderGridDto> GetGrid(GridRequestOptions gridRequestOptions)
    {
        var providers = Query.All<IdentityProvider>();
        var ssoSettings = Query.All<MicrosoftIdentitySettings>();

        return providers
            .LeftJoin(ssoSettings, 
                provider => provider,
                settings => settings.IdentityProvider,
                (provider, settings) => new IdentityProviderGridDto
                {
                    Id = provider.Id,
                    Name = provider.Name,
                    ScimEnabled = !string.IsNullOrEmpty(provider.TokenGuid),
                    SsoEnabled = settings != null
                })
            .ToGridRequestResult(gridRequestOptions);
    }

    public IdentityProviderDto Get(long id)
    {
        // Returns null when no provider has the given id.
        return Query.All<IdentityProvider>().Select(map).FirstOrDefault(x => x.Id == id);
    }

    public IdentityProviderDto Create(IdentityProviderUpdateDto dto)
    {
        // Identifier is a new GUID string, separate from the numeric Id. It is later embedded in
        // tokens and matched in GetIdByClaims.
        var provider = new IdentityProvider
        {
            Name = dto.Name,
            Identifier = Guid.NewGuid().ToString()
        };

        return Get(provider.Id);
    }
        
    public IdentityProviderDto Update(IdentityProviderUpdateDto dto)
    {
        var item = Query.Single<IdentityProvider>(dto.Id);
        // Only the name changes; the identifier and the token state stay as they were.
        item.Name = dto.Name;
        return Get(item.Id);
    }

    public void Delete(long id)
    {
        // Users are checked before groups, so when both reference the provider, the users message
        // is the one thrown.
        var usersExists = Query.All<UserExtension>().Any(x => x.IdentityProvider.Id == id);
        if (usersExists)
        {
            throw new InvalidOperationBusinessException(localizer.Translate("identityProviderHasUsers"));
        }

        var groupsExists = Query.All<GroupExtension>().Any(x => x.IdentityProvider.Id == id);
        if (groupsExists)
        {
            throw new InvalidOperationBusinessException(localizer.Translate("identityProviderHasGroups"));
        }
            
        Query.Single<IdentityProvider>(id).Remove();
    }

    public string GenerateToken(long identityProviderId)
    {
        var provider = Query.Single<IdentityProvider>(identityProviderId);
        // Replacing the GUID invalidates every earlier token, because GetIdByClaims requires the
        // stored GUID to match the token's claim.
        provider.TokenGuid = Guid.NewGuid().ToString();
        provider.TokenIssueDate = clock.Now;
        return tokenHandler.GenerateToken(provider.Identifier, provider.Name, provider.TokenGuid);
    }
        
    public IdentityProviderTokenDto GetTokenInfo(long identityProviderId)
    {
        var provider = Query.Single<IdentityProvider>(identityProviderId);
        // Only the issue date is exposed, and it is null after RevokeToken.
        return new IdentityProviderTokenDto()
        {
            TokenIssueDate = provider.TokenIssueDate
        };
    }

    public void RevokeToken(long identityProviderId)
    {
        var provider = Query.Single<IdentityProvider>(identityProviderId);
        // With the GUID cleared, no token for this provider matches in GetIdByClaims, and the grid
        // shows ScimEnabled false.
        provider.TokenGuid = null;
        provider.TokenIssueDate = null;
    }

    public long? GetIdByClaims(System.Security.Claims.ClaimsPrincipal principal)
    {
        var (tokenGuid, providerIdentitfier) = tokenHandler.GetFromClaims(principal);
        // Both the token GUID and the provider identifier must match. Otherwise the result is
        // null, as it is when either claim is absent.
        var id = Query.All<IdentityProvider>().FirstOrDefault(x => x.TokenGuid == tokenGuid
                                                                   && x.Identifier == providerIdentitfier)?.Id;
        return id;
    }
        
    public MicrosoftIdentitySettingsDto? GetSsoSettings(long id)
    {
        var settings = Query.All<MicrosoftIdentitySettings>().SingleOrDefault(x => x.IdentityProvider.Id == id);
        return settings != null
            ? mapSettings(settings)
            : null;
    }

    /// <summary>
    /// Null settings remove any existing entry. An existing entry is updated in place. A new entry
    /// is allowed only when no provider has SSO settings, which keeps the system-wide count at one
    /// or less.
    /// </summary>
    public void SaveSsoSetting(long id, MicrosoftIdentitySettingsDto? settings)
    {
        var entry = Query.All<MicrosoftIdentitySettings>().SingleOrDefault(x => x.IdentityProvider.Id == id);
        if (settings == null)
        {
            entry?.Remove();
        }
        else if (entry != null)
        {
            entry.TenantId = settings.TenantId;
            entry.ClientId = settings.ClientId;
        }
        else
        {
            if (Query.All<MicrosoftIdentitySettings>().Any())
            {
                throw new InvalidOperationBusinessException(localizer.Translate("ssoMustBeSingle"));
            }
            var provider = Query.Single<IdentityProvider>(id);
            entry = new MicrosoftIdentitySettings
            {
                IdentityProvider = provider,
                TenantId = settings.TenantId,
                ClientId = settings.ClientId,
            };
        }

        // The shared cache is refreshed on every path, including removal, so it then holds null.
        microsoftIdentitySettingsCache.Settings = GetMicrosoftIdentitySettings();
    }
        
    public MicrosoftIdentitySettingsDto? GetMicrosoftIdentitySettings()
    {
        // SingleOrDefault without a filter relies on SaveSsoSetting's limit of one entry; two
        // stored entries would make it throw.
        var ssoSetting = Query.All<MicrosoftIdentitySettings>().SingleOrDefault();
        return ssoSetting == null ? null : mapSettings(ssoSetting);
    }
        
    /// <summary>
    /// Loads stored settings into the cache; without this call, the cache is set only by
    /// SaveSsoSetting.
    /// </summary>
    internal void Initialize()
    {
        microsoftIdentitySettingsCache.Settings = GetMicrosoftIdentitySettings();
    }

    public IdentityProviderService(
        IdentityProviderTokenHandler tokenHandler,
        ILocalizationService<LocalizationResources> localizer,
        IDateTimeOffsetProvider clock,
        MicrosoftIdentitySettingsCache microsoftIdentitySettingsCache)
    {
        this.tokenHandler = tokenHandler;
        this.localizer = localizer;
        this.clock = clock;
        this.microsoftIdentitySettingsCache = microsoftIdentitySettingsCache;
    }
}
