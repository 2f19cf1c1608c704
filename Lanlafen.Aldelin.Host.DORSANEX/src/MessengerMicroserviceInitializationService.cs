/*
 * Moves stored messenger settings out of the settings database and into a messenger microservice
 * as option patches. Initialize builds default EmailerOptions and SmsOptions objects and maps each
 * known setting key to a setter lambda. It loads the settings for those keys and applies each one
 * to the option objects. It then patches the emailer options, the SMS options and a
 * RunDORSANEXMessengerOptions flag, waiting on each call in turn. The flag is false when any
 * provider looks configured and true otherwise. Only after all three patches return does it delete
 * the settings for every mapped key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Settings;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The settings service and the microservice adapter come in through the constructor. The class
    /// keeps no state between Initialize calls, because every option object is built inside the
    /// method.
    /// </summary>
    public class MessengerMicroserviceInitializationService : IMicroserviceInitializationService
    {
        private readonly ISettingsService settingsService;
        private readonly IMicroserviceAdapter microserviceAdapter;

        public string Name => "Messenger";

        /// <summary>
        /// microserviceSettingUri is passed unchanged to every PatchOptionsAsync call. The method
        /// blocks the caller until all patches finish. A failed patch surfaces from Wait() as an
        /// AggregateException and stops the method before the deletion step.
        /// </summary>
        public void Initialize(Uri microserviceSettingUri)
        {
            // The option objects are new on each call. Any field whose key has no stored setting
            // is patched with its default: null for strings, 0 for ports, false for flags, and 1,
            // 9600 and 30 for the GSM modem.
            var emailerOptions = new EmailerOptions();
            var smsOptions = new SmsOptions();
            // Each key owns exactly one setter, and each setter writes a different field, so the
            // order in which settings arrive does not change the result; if a key repeats, the
            // last value wins. String fields use a direct cast, so a stored value that is not a
            // string throws InvalidCastException. Numeric and boolean fields go through Convert,
            // which turns null into 0 or false and throws on text it cannot parse. The SMPP port
            // uses Convert.ToUInt16, so values outside 0 to 65535 throw OverflowException.
            // Passwords are wrapped in a Password object instead of being set as plain strings.
            var actions = new Dictionary<Guid, Action<SimpleSetting>>
            {
                {new Guid("7B2502AC-D7AD-4317-8FFB-31CA1B6EC308"), x => emailerOptions.DisplayName = (string) x.Value},
                {
                    new Guid("82BF07DF-30E8-451D-ACDF-07B8BB8AC724"),
                    x => emailerOptions.AuthenticationType = (string) x.Value
                },
                {new Guid("54D0F655-CA9D-4B65-98A7-A0C2D4B0EE18"), x => emailerOptions.Password = new Password {Value = (string) x.Value}},
                {new Guid("247EA92F-B4A3-4E75-A9DF-23A4CBD7F7B0"), x => emailerOptions.UserName = (string) x.Value},
                {new Guid("D45C7E98-1C1C-49C5-B63D-8694481CFF92"), x => emailerOptions.Port = Convert.ToInt32(x.Value)},
                {
                    new Guid("4B220CE8-F9DE-47FF-AD15-9EEEBF435605"),
                    x => emailerOptions.SmtpServerName = (string) x.Value
                },
                {new Guid("BEB67D31-AEDB-412A-A17A-093A66DCD1A0"), x => emailerOptions.EnableSsl = Convert.ToBoolean(x.Value)},
                {
                    new Guid("924ED432-478A-4723-8688-C59BFBAB59A5"),
                    x => emailerOptions.DisableEmailSending = Convert.ToBoolean(x.Value)
                },
                {
                    new Guid("13F2703E-030E-46B5-905D-E1E771FA1B50"),
                    x => smsOptions.CurrentProvider = ((string) x.Value)
                },
                {
                    new Guid("2B91C3E6-E58A-4393-B680-0A8277D8F893"),
                    x => smsOptions.GsmModemModuleOptions.SerialPortNumber = Convert.ToInt32(x.Value)
                },
                {
                    new Guid("DB44B9BD-983E-43AA-A490-7038FD3CBEC4"),
                    x => smsOptions.GsmModemModuleOptions.BaudRate = Convert.ToInt32(x.Value)
                },
                {
                    new Guid("6660E839-9958-43D9-AF24-46327BC3A65D"),
                    x => smsOptions.GsmModemModuleOptions.Timeout = Convert.ToInt32(x.Value)
                },
                {new Guid("984C1420-60CE-48C3-9FF7-552309EDDA36"), x => smsOptions.HttpSettings.Url = (string) x.Value},
                {
                    new Guid("0683333F-2A34-487A-BFD4-DE1F89BE2455"),
                    x => smsOptions.HttpSettings.ToParameterName = (string)x.Value
                },
                {
                    new Guid("F6BFA335-D274-49C1-A07B-98E770407998"),
                    x => smsOptions.HttpSettings.MessageParameterName = (string)x.Value
                },
                {
                    new Guid("181AB6DA-BF48-44B3-B518-480ED0BEE613"),
                    x => smsOptions.HttpSettings.SignatureParameterName = (string)x.Value
                },
                {
                    new Guid("1B225840-CC77-4220-A593-E78B8AB6ABB9"),
                    x => smsOptions.HttpSettings.HttpSignature = (string)x.Value
                },
                {
                    new Guid("D35B6A97-91F1-482A-99D3-4B442E1B6E7D"),
                    x => smsOptions.SmppModuleOptions.Host = (string)x.Value
                },
                {
                    new Guid("2052C22C-28DA-496D-9179-82A9660684CA"),
                    x => smsOptions.SmppModuleOptions.Port = Convert.ToUInt16(x.Value)
                },
                {
                    new Guid("FC249053-7BA4-43FC-9BF6-6939E9FD61C8"),
                    x => smsOptions.SmppModuleOptions.SystemId = (string)x.Value
                },
                {
                    new Guid("CAE674E0-70EB-41BE-B5E2-EF923AC0FE08"),
                    x => smsOptions.SmppModuleOptions.Password = new Password {Value = (string)x.Value}
                },
                {
                    new Guid("DFB33A8D-AFEC-4491-87EA-B5E85471C9B5"),
                    x => smsOptions.SmppModuleOptions.EnquireLinkInterval = Convert.ToInt32(x.Value)
                },
                {
                    new Guid("67238832-07F0-4366-AE52-CB45C7FD284C"),
                    x => smsOptions.SmtpOptions.SmtpMailAddress = (string)x.Value
                },
                {
                    new Guid("94184336-7F7B-4B5E-9E80-16D9196F3ECF"),
                    x => smsOptions.SmtpOptions.SmtpSignature = (string)x.Value
                },
                {
                    new Guid("DFAE6EE7-82B1-4290-8CCD-3AA80172C589"),
                    x => smsOptions.SmtpOptions.AuthenticationType = (string)x.Value
                },
                {
                    new Guid("7C91EB20-3CF3-4235-B1BF-AA619C63088F"),
                    x => smsOptions.SmtpOptions.DisplayName = (string)x.Value
                },
                {
                    new Guid("2833DEA7-76BA-4875-A8FD-07394F7C7D30"),
                    x => smsOptions.SmtpOptions.Password = new Password {Value = (string)x.Value}
                },
                {
                    new Guid("F0316640-0BB9-479B-9571-7C3F1D49204F"),
                    x => smsOptions.SmtpOptions.UserName = (string)x.Value
                },
                {
                    new Guid("8FEAF97A-DA50-4F79-BFD5-2C11654C249B"),
                    x => smsOptions.SmtpOptions.Port = Convert.ToInt32(x.Value)
                },
                {
                    new Guid("A6B72915-CBDA-419B-9BD7-D56C1B30B8BE"),
                    x => smsOptions.SmtpOptions.SmtpServerName = (string)x.Value
                },
                {
                    new Guid("25B9A140-9D86-4EA6-95EB-1431C00AF896"),
                    x => smsOptions.SmtpOptions.EnableSsl = Convert.ToBoolean(x.Value)
                },
                {
                    new Guid("AE3933AF-86F3-4997-9244-00CFA06E021B"),
                    x => smsOptions.SmtpOptions.DisableEmailSending = Convert.ToBoolean(x.Value)
                }
            };

            // One key array drives both the database query and the final deletion. Adding a
            // mapping above therefore makes Initialize load that setting and also delete it.
            var uids = actions.Keys.ToArray();
            var settings = settingsService.GetSimpleSettingsFromDatabase(uids);

            // When no settings are stored, nothing is patched, the flag is not sent and nothing is
            // deleted. A later call against an empty store does nothing.
            if (!settings.Any()) return;

            foreach (var simpleSetting in settings)
            {
                // The indexer expects the service to return only settings whose SID is one of the
                // requested keys.
                actions[simpleSetting.SID](simpleSetting);
            }

            // The emailer options go first, then the SMS options, then the flag. Each Wait() makes
            // sure the next call starts only after the previous one has finished.
            microserviceAdapter.PatchOptionsAsync(microserviceSettingUri, "EmailerOptions",
                emailerOptions).Wait();
            microserviceAdapter.PatchOptionsAsync(microserviceSettingUri, "SmsOptions", smsOptions).Wait();

            // Example: if only an SMPP host is stored, SomeOptionsAreNotDefault returns true and
            // the flag is sent as false. If only a baud rate of 19200 is stored, it returns false
            // and the flag is sent as true, because baud rate is not checked.
            if (SomeOptionsAreNotDefault(emailerOptions, smsOptions))
            {
                microserviceAdapter.PatchOptionsAsync(microserviceSettingUri, "RunDORSANEXMessengerOptions",
                    new RunDORSANEXMessengerOptions {UseRunDORSANEXMessenger = false}).Wait();
            }
            else
            {
                microserviceAdapter.PatchOptionsAsync(microserviceSettingUri, "RunDORSANEXMessengerOptions",
                    new RunDORSANEXMessengerOptions {UseRunDORSANEXMessenger = true}).Wait();
            }

            // This line is reached only when every patch above succeeded. It deletes the whole key
            // array, including keys that had no stored row.
            settingsService.DeleteSettings(uids);
        }

        /// <summary>
        /// Counts as configured when any provider has its address set. SerialPortNumber defaults to
        /// 1 in the model, so it counts only when a stored value differs from that model default.
        /// </summary>
        private bool SomeOptionsAreNotDefault(EmailerOptions emailerOptions, SmsOptions smsOptions)
        {
            // Only these five fields decide the result; ports, credentials, SSL flags and
            // CurrentProvider never do. An empty string counts the same as null.
            return
                !string.IsNullOrEmpty(emailerOptions.SmtpServerName) ||
                !string.IsNullOrEmpty(smsOptions.SmppModuleOptions.Host) ||
                !string.IsNullOrEmpty(smsOptions.HttpSettings.Url) ||
                !string.IsNullOrEmpty(smsOptions.SmtpOptions.SmtpServerName) ||
                smsOptions.GsmModemModuleOptions.SerialPortNumber != new GsmModemModuleOptions().SerialPortNumber;
        }

        /// <summary>
        /// Both dependencies are stored as given. Initialize uses the settings service to load and
        /// delete settings, and the adapter for all three patches.
        /// </summary>
        public MessengerMicroserviceInitializationService(ISettingsService settingsService, IMicroserviceAdapter microserviceAdapter)
        {
            this.settingsService = settingsService;
            this.microserviceAdapter = microserviceAdapter;
        }

        #region Model

        /// <summary>
        /// Wraps a secret string, so the emailer, SMPP and SMS-over-SMTP options carry it as an
        /// object with a Value member. It stays null on an options object when its key has no
        /// stored setting.
        /// </summary>
        public class Password
        {
            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string Value { get; set; }
        }

        /// <summary>
        /// This is the shape patched under the "EmailerOptions" name. Port is a long and is filled
        /// by widening the Int32 that Convert.ToInt32 produces.
        /// </summary>
        public class EmailerOptions
        {
            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string AuthenticationType { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string DisplayName { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string UserName { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public Password Password { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string SmtpServerName { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public long Port { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public bool EnableSsl { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public bool DisableEmailSending { get; set; }
        }

        public enum EmailAuthenticationType
        {
            // ReSharper disable once UnusedMember.Global
            LoginPassword,

            // ReSharper disable once UnusedMember.Global
            Anonimous
        }

        public enum SmsProviderType
        {
            // ReSharper disable once UnusedMember.Global
            Smtp,

            // ReSharper disable once UnusedMember.Global
            Http,

            // ReSharper disable once UnusedMember.Global
            Smpp,

            // ReSharper disable once UnusedMember.Global
            GsmModem
        }

        /// <summary>
        /// Port is an unsigned 16-bit value and is the only option filled through Convert.ToUInt16.
        /// </summary>
        public class SmppModuleOptions
        {
            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string Host { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public ushort Port { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string SystemId { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public Password Password { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public int EnquireLinkInterval { get; set; }
        }

        /// <summary>
        /// This is the root of the "SmsOptions" patch. CurrentProvider is a free string copied from
        /// storage; it is not parsed into any enum.
        /// </summary>
        public class SmsOptions
        {
            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string CurrentProvider { get; set; }

            /// <summary>
            /// The sub-options are created up front so the setter lambdas can write nested fields,
            /// such as SmtpOptions.Port, without null checks. Each sub-object is patched even when
            /// none of its keys were stored.
            /// </summary>
            public SmtpOptions SmtpOptions { get; set; } = new SmtpOptions();

            public GsmModemModuleOptions GsmModemModuleOptions { get; set; } = new GsmModemModuleOptions();

            public SmppModuleOptions SmppModuleOptions { get; set; } = new SmppModuleOptions();

            public HttpOptions HttpSettings { get; set; } = new HttpOptions();
        }

        /// <summary>
        /// Matches EmailerOptions but adds a mail address and a signature, and uses an int Port
        /// instead of a long.
        /// </summary>
        public class SmtpOptions
        {
            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string SmtpMailAddress { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string SmtpSignature { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string DisplayName { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string AuthenticationType { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string UserName { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public Password Password { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string SmtpServerName { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public int Port { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public bool EnableSsl { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public bool DisableEmailSending { get; set; }
        }

        /// <summary>
        /// Receives the five HTTP setting keys, reached through SmsOptions.HttpSettings.
        /// </summary>
        public class HttpOptions
        {
            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string Url { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string ToParameterName { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string SignatureParameterName { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string MessageParameterName { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string HttpSignature { get; set; }
        }

        /// <summary>
        /// These initializers are the values patched when no setting is stored. They are also the
        /// baseline SomeOptionsAreNotDefault uses for SerialPortNumber, so changing the default of
        /// 1 changes that check too.
        /// </summary>
        public class GsmModemModuleOptions
        {
            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public int SerialPortNumber { get; set; } = 1;

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public int BaudRate { get; set; } = 9600;

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public int Timeout { get; set; } = 30;
        }

        /// <summary>
        /// Sent as a whole object, so RunDORSANEXMessengerUrl is always patched with its default
        /// alongside the flag.
        /// </summary>
        public class RunDORSANEXMessengerOptions
        {
            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public bool UseRunDORSANEXMessenger { get; set; }

            // ReSharper disable once UnusedAutoPropertyAccessor.Global
            public string RunDORSANEXMessengerUrl { get; set; } = "https://messenger.example";
        }

        #endregion
    }
}
