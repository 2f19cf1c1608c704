/*
 * Registers this messenger instance with an upstream API and reports its state. CreateAsync
 * replaces all stored instance records with one holding a new id and random secret, once the
 * upstream registration call returns. GetRegistrationAsync reads the first stored record and asks
 * upstream whether it is confirmed. Both paths mark the result as a forwarder.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Messenger.Common;
using DORSANEX.Messenger.Core.ApiClients;
using DORSANEX.Messenger.Dto;
using Microsoft.AspNetCore.WebUtilities;

namespace DORSANEX.Messenger.Core.Services;

public class MessengerInstanceRegistrationServiceForwarder : IMessengerInstanceRegistrationService
{
    private readonly IRepositoryBase<MessengerInstance, MessengerInstance> messengerInstanceRepository;
    private readonly UpstreamApi upstreamApi;

    public MessengerInstanceRegistrationServiceForwarder(IRepositoryBase<MessengerInstance, MessengerInstance> messengerInstanceRepository, UpstreamApi upstreamApi)
    {
        this.messengerInstanceRepository = messengerInstanceRepository;
        this.upstreamApi = upstreamApi;
    }

    /// <summary>
    /// Deletes every stored record first, so on success exactly one remains. If the upstream call
    /// throws, the old records are already gone and nothing new is stored.
    /// </summary>
    public async Task<MessengerInstance> CreateAsync(string name)
    {
        // ToArray materializes the ids before deleting, so the query is not enumerated while rows
        // are removed.
        foreach (var id in messengerInstanceRepository.Get().Select(x => x.Id).ToArray())
        {
            messengerInstanceRepository.Delete(id);
        }
        
        var instanceId = Guid.NewGuid().ToString();
        var instanceSecret = MakeSecret();
        
        await upstreamApi.RegisterDORSANEXInstanceAsync(new DORSANEXInstanceModel {
            Name = name, 
            InstanceId = instanceId, 
            InstanceSecret = instanceSecret
        }, CancellationToken.None);
        // The record is saved only after the upstream call completes, with the same id and secret
        // that were sent.
        return messengerInstanceRepository.Add(new MessengerInstance
        {
            InstanceId = instanceId,
            InstanceSecret = instanceSecret,
            Name = name,
        });
    }

    public async Task<MessengerInstanceRegistrationInfo> GetRegistrationAsync()
    {
        // With no stored record, upstream is not called and the result has a null registration.
        var registration = messengerInstanceRepository.Get().FirstOrDefault();
        if (registration != null)
        {
            var confirmed = await upstreamApi.IsConfirmedAsync(registration.InstanceId, CancellationToken.None);
            return new MessengerInstanceRegistrationInfo
            {
                MessengerInstanceRegistration = new MessengerInstanceRegistration
                {
                    Name = registration.Name,
                    InstanceId = registration.InstanceId,
                    Confirmed = confirmed,
                },
                IsForwarder = true,
            };
        }
        else
        {
            return new MessengerInstanceRegistrationInfo
            {
                MessengerInstanceRegistration = null,
                IsForwarder = true,
            };
        }

    }

    /// <summary>
    /// Takes 16 bytes from a cryptographic generator and Base64url-encodes them without padding,
    /// giving a 22-character string.
    /// </summary>
    private static string MakeSecret()
    {
        var randomNumber = new byte[16];
        using var rng = RandomNumberGenerator.Create();
        rng.GetBytes(randomNumber);
        return WebEncoders.Base64UrlEncode(randomNumber);
    }
}
