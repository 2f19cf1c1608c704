/*
 * Flag values for contact kinds, where some kinds carry behaviour bits.
 */
using System;

namespace Lanlafen.Aldelin.Host.Security;

[Flags]
public enum ContactType
{
    Other             = 0,
    RequereConfirmtion = 1,
    CanBeDefault      = 2,
    /// <summary>
    /// Phone is 7, so it includes RequereConfirmtion and CanBeDefault: (Phone &amp; CanBeDefault)
    /// != 0 is true. Email is 11 and includes the same two bits.
    /// </summary>
    Phone             = 4 + 2 + 1,
    Email             = 8 + 2 + 1,
    Chat              = 16,
    WebSite           = 32,
    SocialNetwork     = 64,
    Telegram          = 128,
    Yandex            = 256
}
