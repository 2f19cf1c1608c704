/*
 * Sends an SMS as one HTTP request. The phone number goes through PhoneNumberCorrector,
 * SmsHttpMessageBuilder builds the request from the options, number and body, and any non-success
 * status becomes an exception. SmsHttpRequest and SmsHttpResponse only hold data.
 */
using System.Net.Http.Json;
using DORSANEX.Messenger.Common.Options;

namespace DORSANEX.Messenger.Common.Sms;

public class SmsHttpRequest
{
    public SmsHttpRequest(string url, string phoneNumber, string to)
    {
        Url = url;
        PhoneNumber = phoneNumber;
        To = to;
    }

    public string Url { get; private set; }

    public string PhoneNumber { get; private set; }

    public string To { get; private set; }
}

public class SmsHttpResponse
{
    public SmsHttpResponse(string url, string phoneNumber)
    {
        Url = url;
        PhoneNumber = phoneNumber;
    }

    public string Url { get; private set; }

    public string PhoneNumber { get; private set; }

    public string? ResponseString { get; internal set; }

    public bool Success { get; internal set; }

    public long RequestTime { get; internal set; }

    public Exception? Exception { get; internal set; }
}

public class HttpSender : ISmsSender
{
    /// <summary>
    /// One static HttpClient is shared by every HttpSender, so creating senders does not create
    /// more clients.
    /// </summary>
    private static readonly HttpClient httpClient = new();

    private readonly HttpOptions options;

    public HttpSender(HttpOptions options)
    {
        this.options = options;
    }

    public async Task SendAsync(string phone, string body)
    {
        var correctedPhone = PhoneNumberCorrector.Correct(phone);
        
        var requestMessage = SmsHttpMessageBuilder.BuildHttpRequest(options, correctedPhone, body);
        var response = await httpClient.SendAsync(requestMessage);

        // Only the status code is checked and the response body is not read. For example, a 500
        // answer throws with "status code InternalServerError".
        if (!response.IsSuccessStatusCode)
            throw new Exception(
                $"Error sending SMS, status code {response.StatusCode} ({response.ReasonPhrase})");
    }
}
