/*
 * Sends one SMS through an HTTP messaging API that uses Basic authentication, then polls until the
 * message's delivery outcome is known. SendAsync posts a JSON send request, and EnsureSuccessAsync
 * turns the reply into the list of accepted messages. WaitForResultAsync then takes the first
 * message's internal id and uses WaitUntilKeyExistsAsync to poll the info endpoint until the
 * service knows that id. It throws unless the recorded events hold no internal errors and include
 * a status of 200. A single static HttpClient with a one-second timeout serves every request from
 * every instance.
 */
using System.Diagnostics;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Serialization;
using DORSANEX.Messenger.Common.Options;
using HttpMethod = System.Net.Http.HttpMethod;

namespace DORSANEX.Messenger.Common.Sms
{
    /// <summary>
    /// Reply to the send request: a non-null Code marks an error reply, and otherwise Messages
    /// lists the accepted messages with their internal ids.
    /// </summary>
    internal class MtsSendResponse
    {
        [JsonPropertyName("messages")]
        public MessageInfo[] Messages { get; set; }
        
        [JsonPropertyName("code")]
        public int? Code { get; set; }
        
        [JsonPropertyName("message")]  
        public string Message { get; set; }

        public class MessageInfo
        {
            [JsonPropertyName("internal_id")]
            public string InternalId { get; set; }
            
            [JsonPropertyName("msisdn")]
            public string Msisdn { get; set; }
        }
    }
    
    /// <summary>
    /// Reply to the info request: one entry per requested key, each with an error flag, a
    /// description and the events recorded for that message.
    /// </summary>
    public class MtsInfoResponse
    {
        [JsonPropertyName("events_info")]
        public EventInfo[] EventsInfo { get; set; }

        public class EventInfo
        {
            [JsonPropertyName("error")]
            public bool? Error { get; set; }
            
            [JsonPropertyName("error_description")]
            public string ErrorDescription { get; set; }
            
            [JsonPropertyName("events_info")]
            public InnerEventInfo[] EventsInfo { get; set; }
            
            [JsonPropertyName("key")]
            public string Key { get; set; }
            
            /// <summary>
            /// One recorded event. WaitForResultAsync treats any non-empty InternalErrors as
            /// failure, and it needs some event with Status 200 to count the send as successful.
            /// </summary>
            public class InnerEventInfo
            {
                [JsonPropertyName("event_at")]
                public DateTimeOffset EventAt { get; set; }
                
                [JsonPropertyName("internal_errors")]
                public int[] InternalErrors { get; set; }

                [JsonPropertyName("internal_id")]
                public string InternalId { get; set; }
                
                [JsonPropertyName("received_at")]
                public DateTimeOffset ReceivedAt { get; set; }

                [JsonPropertyName("status")]
                public int Status { get; set; }
                
                [JsonPropertyName("total_parts")]
                public int TotalParts { get; set; }
            }
        }
    }
    
    
    public class MtsMarketologHttpSmsSender : ISmsSender
    {
        private static readonly Uri SEND_URI = new Uri("https://omnichannel.mts.ru/http-api/v1/messages");
        private static readonly Uri INFO_URl = new Uri("https://omnichannel.mts.ru/http-api/v1/messages/info");
        /// <summary>
        /// Static, so the one-second timeout applies to every send and poll request across all
        /// instances. A slower reply surfaces as a cancellation exception from
        /// HttpClient.SendAsync.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient() { Timeout = TimeSpan.FromSeconds(1) };
        /// <summary>
        /// Substring looked for in the error description while the service does not yet know the
        /// id. Only this error keeps the poll loop running.
        /// </summary>
        private const string keyNotExistsError = "key not exists";
        private readonly MtsMarketologOptions options;

        public MtsMarketologHttpSmsSender(MtsMarketologOptions options)
        {
            this.options = options;
        }

        /// <summary>
        /// Completes only once the message is confirmed. An HTTP error status, an error reply, a
        /// poll timeout or a failed delivery status each throw. Only the first accepted message is
        /// followed, which matches the single recipient that is sent.
        /// </summary>
        public async Task SendAsync(string phone, string body)
        {
            var response = await SendMessageRequestAsync(phone, body);
            var messageInfo = await EnsureSuccessAsync(response);
            await WaitForResultAsync(messageInfo[0].InternalId);
        }

        private async Task<HttpResponseMessage> SendMessageRequestAsync(string phone, string body)
        {
            var correctedPhone = PhoneNumberCorrector.Correct(phone);
            // Serializes to one message with one text block and one recipient, plus the configured
            // sender name under options.from.sms. JSON property names come from the anonymous
            // type's member names.
            var messageObj = new
            {
                messages = new[]
                {
                    new
                    {
                        content = new
                        {
                            blocks = new[] { new { text = body } }
                        },
                        recipient = new[] { new { msisdn = correctedPhone } }
                    }
                },
                options = new { from = new { sms = options.SenderName } }
            };
            
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                RequestUri = SEND_URI,
                Content = JsonContent.Create(messageObj)
            };
            Authorize(httpRequestMessage);
            return await httpClient.SendAsync(httpRequestMessage);
        }

        /// <summary>
        /// Builds the Basic header from login and password joined by a colon, UTF-8 encoded and
        /// then Base64 encoded. For example, login a and password b give "a:b", which becomes YTpi.
        /// </summary>
        private void Authorize(HttpRequestMessage httpRequestMessage)
        {
            var basicCredentialHash = Convert.ToBase64String(
                Encoding.UTF8.GetBytes($"{options.Login}:{options.Password.Value}"));
            httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Basic", basicCredentialHash);
        }

        /// <summary>
        /// Checks in this order: HTTP status (a non-success status throws HttpRequestException),
        /// then a code in the body, then a missing or empty message list. A null body falls through
        /// to the empty-response error.
        /// </summary>
        private async Task<MtsSendResponse.MessageInfo[]> EnsureSuccessAsync(HttpResponseMessage httpResponse)
        {
            httpResponse.EnsureSuccessStatusCode();
            var response = await httpResponse.Content.ReadFromJsonAsync<MtsSendResponse>();
            if (response != null && response.Code != null)
            {
                throw new Exception($"Error sending SMS, code: {response.Code}, message: {response.Message}");
            }
            if(response?.Messages == null || response.Messages.Length == 0)
            {
                throw new Exception("Error sending SMS, empty response");
            }
            return response.Messages;
        }

        /// <summary>
        /// Polls every 100 ms for up to two seconds. A reply counts as ready once it is non-null,
        /// has EventsInfo, and its first entry's description does not contain the key-not-exists
        /// text, so a null description also counts as ready. The elapsed check runs after each
        /// delay, so the last request can start just before the two seconds end.
        /// </summary>
        private async Task<MtsInfoResponse> WaitUntilKeyExistsAsync(string internalMessageId)
        {
            TimeSpan WAIT_TIMEOUT = TimeSpan.FromSeconds(2);
            // Built once and reused by every poll request.
            var messageObj = new { keys = new[] { internalMessageId } };

            var sw = Stopwatch.StartNew();
            do
            {
                var response = await SendGetInfoRequestAsync();
                if (response != null && response.EventsInfo != null &&
                    response.EventsInfo[0].ErrorDescription?.Contains(keyNotExistsError) != true)
                {
                    return response;
                }
                
                await Task.Delay(100);
            }
            while (sw.Elapsed < WAIT_TIMEOUT);

            throw new TimeoutException($"Timeout waiting for message info ({internalMessageId})");

            // Local function that shares messageObj and the Basic header logic. A reply is judged
            // only by its JSON body, not by its HTTP status.
            async Task<MtsInfoResponse> SendGetInfoRequestAsync()
            {
                var httpRequestMessage = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    RequestUri = INFO_URl,
                    Content = JsonContent.Create(messageObj)
                };
                Authorize(httpRequestMessage);
                var httpResponse = await httpClient.SendAsync(httpRequestMessage);
                return await httpResponse.Content.ReadFromJsonAsync<MtsInfoResponse>();
            }
        }

        /// <summary>
        /// Rejects in this order: no events, an error flag on the first key, any internal error
        /// code among its events, and finally the absence of any event with status 200.
        /// </summary>
        private async Task WaitForResultAsync(string internalMessageId)
        {
            var response = await WaitUntilKeyExistsAsync(internalMessageId);

            if (response.EventsInfo == null || response.EventsInfo.Length == 0)
            {
                throw new Exception($"Error receinving info about SMS message ({internalMessageId}), empty response");
            }

            if (response.EventsInfo[0].Error == true)
            {
                throw new Exception($"Error receinving info about SMS message ({internalMessageId}): '{response.EventsInfo[0].ErrorDescription}'");
            }
            
            // Flattens the internal error codes of all events, treating a null list as empty. For
            // example, events with [] and [5] give [5], and the message is rejected.
            var internalErrors = response?.EventsInfo[0].EventsInfo
                ?.SelectMany(x => x.InternalErrors ?? Array.Empty<int>())
                .ToArray();
            if (internalErrors?.Any() == true)
            {
                throw new Exception(
                    $"Error sending SMS, message is not send ({internalMessageId}), response: {System.Text.Json.JsonSerializer.Serialize(response)}");
            }
            
            // Success needs at least one event with status 200. Both failure messages include the
            // whole serialized reply.
            var status = response?.EventsInfo[0].EventsInfo?.FirstOrDefault(x => x.Status == 200);
            if (status == null)
            {
                throw new Exception(
                    $"Error sending SMS, message is not send ({internalMessageId}), response: {System.Text.Json.JsonSerializer.Serialize(response)}");
            }
        }
    }
}
