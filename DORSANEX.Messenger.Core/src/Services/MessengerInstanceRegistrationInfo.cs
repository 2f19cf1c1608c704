/*
 * Carries the stored registration, if any, plus a flag set by whichever registration service built
 * it.
 */
using DORSANEX.Messenger.Dto;

namespace DORSANEX.Messenger.Core.Services;

public class MessengerInstanceRegistrationInfo
{
    public MessengerInstanceRegistration MessengerInstanceRegistration { get; set; }
    
    public bool IsForwarder { get; set; }
}
