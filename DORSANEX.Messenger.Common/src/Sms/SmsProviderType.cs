/*
 * Names the SMS routes that SmsOptions.CurrentProvider can select.
 */
namespace DORSANEX.Messenger.Common.Sms
{
    public enum SmsProviderType
    {
        Smtp,
        Http,
        Smpp,
        GsmModem,
        MtsMarketolog
    }
}
