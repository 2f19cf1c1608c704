/*
 * Sends one SMS over SMPP by opening a fresh transceiver session per call, binding, submitting a
 * single submit_sm and disposing of the session. Connection settings come from the constructor.
 * The bind, deliver and error event handlers only write to the log. The message goes out as UCS2
 * from a fixed alphanumeric sender to a destination number normalized by PhoneNumberCorrector.
 */
using AberrantSMPP;
using AberrantSMPP.EventObjects;
using AberrantSMPP.Packet;
using AberrantSMPP.Packet.Request;
using AberrantSMPP.Packet.Response;
using Microsoft.Extensions.Logging;
using SmppCommunicator = AberrantSMPP.SMPPCommunicator;

namespace DORSANEX.Messenger.Common.Sms
{
    public class SmppSmsSender : ISmsSender
    {
        private readonly string host;
        private readonly ushort port;
        private readonly string systemId;
        private readonly string password;
        /// <summary>
        /// Handed unchanged to EnquireLinkInterval on every new session.
        /// </summary>
        private readonly int enquireLinkInternal;
        
        private readonly ILogger<SmppSmsSender> logger;
        
        /// <summary>
        /// Throws when binding fails or when the response status is not ESME_ROK. Success only
        /// means the submit was accepted: delivery reports arriving through OnDeliverSm are merely
        /// logged, and the session ends right after the submit.
        /// </summary>
        public async Task SendAsync(string phone, string body)
        {
            var correctedPhone = PhoneNumberCorrector.Correct(phone);
            logger.LogDebug($"Sending SMS to {phone}, corrected phone: {correctedPhone}, body: {body}");
            // A new session for each message means every send pays the bind cost. The using block
            // disposes of the communicator even when an exception is thrown inside it.
            using (var smppCommunicator = new SmppCommunicator())
            {
                smppCommunicator.Host = host;
                smppCommunicator.Port = port;
                smppCommunicator.SystemId = systemId;	
                smppCommunicator.Password = password;
                smppCommunicator.EnquireLinkInterval = enquireLinkInternal;
                smppCommunicator.BindType = SmppBind.BindingType.BindAsTransceiver;
                smppCommunicator.NpiType = Pdu.NpiType.ISDN;
                smppCommunicator.TonType = Pdu.TonType.International;
                smppCommunicator.Version = Pdu.SmppVersionType.Version3_4;
                // Handlers are attached before Bind so that the bind response and any errors
                // raised while binding reach the log.
                smppCommunicator.OnDeliverSm += SmppCommunicator_OnDeliverSm;
                smppCommunicator.OnBind += SmppCommunicator_OnBind;
                smppCommunicator.OnError += SmppCommunicator_OnError;

                if (smppCommunicator.Bind() == false)
                {
                    logger.LogError("Can not bind.");
                    throw new InvalidOperationException("Str_Cant_Connect_To_SMSC");
                }

                // UCS2 coding carries non-Latin text. The source address is alphanumeric with
                // unknown NPI, and the destination is international with ISDN NPI, matching the
                // session-level TON and NPI set above.
                var submitSm = new SmppSubmitSm
                {
                    DataCoding = DataCoding.UCS2,
                    DestinationAddress = correctedPhone,
                    ShortMessage = body,
                    SourceAddress = "DORSANEX",
                    SourceAddressTon = Pdu.TonType.Alphanumeric,
                    SourceAddressNpi = Pdu.NpiType.Unknown,
                    DestinationAddressTon = Pdu.TonType.International,
                    DestinationAddressNpi = Pdu.NpiType.ISDN
                };
                // Makes the rest of the method, including the blocking SendRequest, run as a
                // continuation after the caller already holds the returned task.
                await Task.Yield();
                var response = smppCommunicator.SendRequest(submitSm);
                // A response of any other type is only logged, and the status check below still
                // applies to it.
                if (response is SmppSubmitSmResp sr)
                {
                    logger.LogDebug(
                        $"SendRequest result: CommandStatus={response.CommandStatus}, MessageId={sr.MessageId}, SequenceNumber={response.SequenceNumber}");
                }
                else
                {
                    logger.LogError("response is not SmppSubmitSmResp.");
                }

                if (response.CommandStatus != CommandStatus.ESME_ROK)
                {
                    throw new Exception($"Error sending SMS, response status: {response.CommandStatus}");
                }
            }
        }

        private void SmppCommunicator_OnDeliverSm(object source, DeliverSmEventArgs e)
        {
            logger.LogDebug($"SmppCommunicator_OnDeliverSm: CommandStatus={e.DeliverSmPdu.CommandStatus}, DestinationAddress={e.DeliverSmPdu.DestinationAddress}, ReceiptedMessageId={e.DeliverSmPdu.ReceiptedMessageId}");
        }

        private void SmppCommunicator_OnBind(object source, BindEventArgs e)
        {
            logger.LogDebug($"SmppCommunicator_OnBind: e.ResponsePdu.CommandStatus={e.ResponsePdu.CommandStatus}");
        }

        private void SmppCommunicator_OnError(object source, CommonErrorEventArgs e)
        {
            logger.LogError(e.ThrownException, $"SMPP Error:");
        }

        public SmppSmsSender(string host, ushort port, string systemId, string password, int enquireLinkInternal,
            ILogger<SmppSmsSender> logger)
        {
            this.host = host;
            this.port = port;
            this.systemId = systemId;
            this.password = password;
            this.enquireLinkInternal = enquireLinkInternal;
            this.logger = logger;
        }
    }
}
