/*
 * Registration service for the non-forwarding mode. Creating a registration throws
 * NotSupportedException, and the returned info has a null registration with IsForwarder false.
 */
using System;
using System.Threading.Tasks;
using DORSANEX.Messenger.Dto;

namespace DORSANEX.Messenger.Core.Services;

public class MessengerInstanceRegistrationServiceIndependent : IMessengerInstanceRegistrationService
{
    public Task<MessengerInstance> CreateAsync(string name)
    {
        throw new NotSupportedException();
    }

    public Task<MessengerInstanceRegistrationInfo> GetRegistrationAsync()
    {
        return Task.FromResult(new MessengerInstanceRegistrationInfo
        {
            IsForwarder = false
        });
    }
}
