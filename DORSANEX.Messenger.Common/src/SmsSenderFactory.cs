/*
 * Picks and builds the SMS sender for the provider named in SmsOptions.CurrentProvider. Each
 * GetSender call reads the options snapshot and builds a new sender from the matching sub-section,
 * so every call gets a sender made from the current scope's settings. SmsTransport calls it once
 * for each send.
 */
using System;
using DORSANEX.Messenger.Common.Options;
using DORSANEX.Messenger.Common.Sms;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORSANEX.Messenger.Common;

public class SmsSenderFactory
{
    private readonly IOptionsSnapshot<SmsOptions> options;
    private readonly ILoggerFactory loggerFactory;

    public SmsSenderFactory(IOptionsSnapshot<SmsOptions> options,
        ILoggerFactory loggerFactory)
    {
        this.options = options;
        this.loggerFactory = loggerFactory;
    }

    public ISmsSender GetSender()
    {
        switch (options.Value.CurrentProvider)
        {
            case SmsProviderType.GsmModem:
                // The modem port name is made from the serial port number, e.g. SerialPortNumber 3
                // gives COM3.
                return new GsmModemSender(new GsmModemSettings
                {
                    BaudRate = options.Value.GsmModemModuleOptions.BaudRate,
                    PortName = $"COM{options.Value.GsmModemModuleOptions.SerialPortNumber}",
                    Timeout = options.Value.GsmModemModuleOptions.Timeout
                });
            case SmsProviderType.Smpp:
                // Passwords are taken through ?.Value, so a password that is not set reaches the
                // sender as null. The SMPP sender also gets its own typed logger.
                return new SmppSmsSender(
                    options.Value.SmppModuleOptions.Host,
                    options.Value.SmppModuleOptions.Port,
                    options.Value.SmppModuleOptions.SystemId,
                    options.Value.SmppModuleOptions.Password?.Value,
                    options.Value.SmppModuleOptions.EnquireLinkInterval,
                    loggerFactory.CreateLogger<SmppSmsSender>()
                );
            case SmsProviderType.Smtp:
                return new SmtpSmsSender(
                    options.Value.SmtpOptions.SmtpServerName,
                    options.Value.SmtpOptions.Port,
                    options.Value.SmtpOptions.EnableSsl,
                    options.Value.SmtpOptions.SmtpMailAddress,
                    options.Value.SmtpOptions.UserName,
                    options.Value.SmtpOptions.Password?.Value,
                    options.Value.SmtpOptions.DisplayName);
            case SmsProviderType.Http:
                return new HttpSender(options.Value.HttpSettings);

            case SmsProviderType.MtsMarketolog:
                return new MtsMarketologHttpSmsSender(options.Value.MtsMarketologOptions);

            default:
                // Any provider value not matched above throws InvalidOperationException, and the
                // message names that value.
                throw new InvalidOperationException($"Wrong sms sender type {options.Value.CurrentProvider}.");
        }
    }
}
