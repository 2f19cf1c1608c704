/*
 * Posts a message and its attachments to the messenger service as one multipart form request, then
 * parses the returned delivery results. The message travels as a JSON string field and each
 * attachment as a file part. The named client "MessengerClient" needs a base address, because the
 * request path is relative.
 */
using System.Net.Http;
using DORSANEX.Messenger.Client.Models;
using Newtonsoft.Json;

namespace DORSANEX.Messenger.Client.Services;

/// <summary>
/// Implements Messenger API client
/// </summary>
public class MessengerClient
{
	private readonly IHttpClientFactory httpClientFactory;

	public MessengerClient(IHttpClientFactory httpClientFactory)
	{
		this.httpClientFactory = httpClientFactory;
	}

	public async Task<SendMessageResult> SendAsync(MessageWithAttachments messageWithAttachments)
	{
		using MultipartFormDataContent content	= new ();

		string json								= JsonConvert.SerializeObject(messageWithAttachments.Message);

		content.Add(new StringContent(json), Constants.ModelFieldName);

		// A null Attachments throws here; an empty array sends only the message field.
		foreach (Attachment attachment in messageWithAttachments.Attachments)
		{
			Stream attachmentStream						= new MemoryStream(attachment.Data);
			StreamContent attachmentStreamContent		= new (attachmentStream);

			attachmentStreamContent.Headers.ContentType	= new (attachment.MediaType);

			// The file name also serves as the form field name, so each part is keyed by its file.
			content.Add(attachmentStreamContent, attachment.FileName, attachment.FileName);
		}

		HttpRequestMessage requestMessage			=
			new (HttpMethod.Post, "api/send/message")
			{
				Content	= content
			};

		using HttpResponseMessage response			= await httpClientFactory.CreateClient("MessengerClient").SendAsync(requestMessage).ConfigureAwait(false);

		if (!response.IsSuccessStatusCode)
		{
			// The text holds the status and headers, not the response body.
			throw new Exception(response.ToString());
		}

		string responseContent						= await response.Content.ReadAsStringAsync();

		return JsonConvert.DeserializeObject<SendMessageResult>(responseContent);
	}
}
