/*
 * Sends an SMS through a serial GSM modem. SendAsync makes a new GsmCommMain from the settings and
 * hands it to SendMessageAsync. It throws when the GsmModemResponse that comes back does not
 * report success, and it closes the connection in a finally block either way. SendMessageAsync
 * attaches handlers to the library's send-complete and send-failed events, which write into that
 * same response object, and then tries to open and send up to three times. The request, response
 * and settings classes only hold data.
 */
using GsmComm.GsmCommunication;
using GsmComm.PduConverter;
using GsmComm.PduConverter.SmartMessaging;

namespace DORSANEX.Messenger.Common.Sms;

public class GsmModemRequest
{
    public GsmModemRequest(string phoneNumber, string message, string to)
    {
        PhoneNumber = phoneNumber;
        Message = message;
        To = to;
    }

    public string PhoneNumber { get; private set; }

    public string Message { get; private set; }

    public string To { get; private set; }
}

public class GsmModemResponse
{
    public GsmModemResponse(string phoneNumber, string message)
    {
        PhoneNumber = phoneNumber;
        Message = message;
    }

    public string PhoneNumber { get; private set; }

    public long RequestTime { get; internal set; }

    public string Message { get; private set; }

    public bool Success { get; internal set; }
    public bool Timeout { get; internal set; }

    public Exception? Exception { get; internal set; }
    public long StartTimestampt { internal get; set; }
}

public class GsmModemSettings
{
    public string PortName { get; set; } = null!;

    public int BaudRate { get; set; }

    public int Timeout { get; set; }
}

public class GsmModemSender : ISmsSender
{
    /// <summary>
    /// This is the most open-and-send attempts SendMessageAsync makes. Since it waits 1500 ms after
    /// each failure, three failed attempts spend about 4.5 seconds waiting.
    /// </summary>
    private readonly int sendAttemptsCount = 3;
    private readonly GsmModemSettings settings;
    public GsmModemSender(GsmModemSettings settings)
    {
        this.settings = settings;
    }

    public GsmModemResponse[]? Response { get; private set; }

    public async Task SendAsync(string phone, string body)
    {
        GsmCommMain? gsmCommMain = null;
        try
        {
            // Yields first, so the caller gets control back before the blocking serial-port work
            // starts.
            await Task.Yield();
            gsmCommMain = new GsmCommMain(settings.PortName, settings.BaudRate, settings.Timeout);
            var response = await SendMessageAsync(gsmCommMain, phone, body);
            // Only the complete handler sets Success. If neither event fired, Exception stays null
            // and the general unknown-error message is used.
            if (!response.Success)
            {
                throw response.Exception != null
                    ? new Exception("Error sending sms.", response.Exception)
                    : new Exception("Unknown error sending sms.");
            }

            if (response.Timeout) throw new Exception("Timeout during sending sms.");
        }
        finally
        {
            // Closes only when the port is still open. gsmCommMain is still null if the
            // constructor threw.
            if (gsmCommMain?.IsOpen() ?? false) gsmCommMain?.Close();
        }
    }

    private async Task<GsmModemResponse> SendMessageAsync(GsmCommMain gsmCommMain, string phone, string body)
    {
        // The response starts with Timeout set and Success false, so it reports a timeout if
        // neither event fires.
        var response = new GsmModemResponse(phone, body) { Timeout = true };
        // The handlers capture this response object, so what the library reports through the
        // events is what SendAsync checks afterwards.
        gsmCommMain.MessageSendFailed += (o, args) =>
        {
            var pdu = (SmsSubmitPdu)args.Pdu;
            response.Exception = args.Exception;
            response.Success = false;
            response.Timeout = false;
        };
        gsmCommMain.MessageSendComplete += (o, args) =>
        {
            var pdu = (SmsSubmitPdu)args.Pdu;
            response.Success = true;
            response.Timeout = false;
        };

        var attemptIx = 0;
        // Each pass opens the port and sends. A call that works leaves the loop at once. An
        // exception counts as one attempt and waits 1.5 seconds before the next one.
        while (attemptIx < sendAttemptsCount)
            try
            {
                await Task.Yield();
                gsmCommMain.Open();
                // Builds the body as a concatenated text message to phone, so a body longer than
                // one SMS goes out as several linked parts.
                gsmCommMain.SendMessages(SmartMessageFactory.CreateConcatTextMessage(body, true, phone));
                break;
            }
            catch (Exception)
            {
                attemptIx++;
                await Task.Delay(1500);
            }
            finally
            {
                // The port is closed after every attempt, whether it worked or failed, so each
                // retry opens it again.
                gsmCommMain.Close();
            }

        return response;
    }
}
