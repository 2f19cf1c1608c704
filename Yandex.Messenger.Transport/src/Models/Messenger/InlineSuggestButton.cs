using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>Inline button attached to a message suggest response.</summary>
/// <remarks><a href="https://yandex.ru/dev/messenger/doc/ru/api-requests/message-send-text">Message API reference</a></remarks>
public sealed record InlineSuggestButton
{
	/// <summary>Maximum number of characters accepted by <see cref="Id" />.</summary>
	public const int MaxIdLength = 255;

	/// <summary>Maximum number of characters accepted by <see cref="Title" />.</summary>
	public const int MaxTitleLength = 255;

	/// <summary>Maximum number of directives attached to one suggest button.</summary>
	public const int MaxDirectives = 3;

	/// <summary>Gets or sets the button identifier returned to the bot in <see cref="SuggestResponse.ButtonId" />.</summary>
	[JsonPropertyName("id")]
	public string? Id { get; init; }

	/// <summary>Gets or sets the text shown for the button.</summary>
	[JsonPropertyName("title")]
	public string? Title { get; init; }

	/// <summary>Gets or sets directives executed when the user clicks the button.</summary>
	[JsonPropertyName("directives")]
	public IReadOnlyList<Directive>? Directives { get; init; }

	internal void Validate(string paramName)
	{
		// A null Id or Title counts as length zero and passes. Length is counted in UTF-16 code
		// units, so a character outside the basic plane counts as two.
		ArgumentOutOfRangeException.ThrowIfGreaterThan(Id?.Length ?? 0, MaxIdLength, nameof(Id));
		// The parameter name reported here is the property name, not paramName, unlike the other
		// checks in this method.
		ArgumentOutOfRangeException.ThrowIfGreaterThan(Title?.Length ?? 0, MaxTitleLength, nameof(Title));

		if (Directives is null)
		{
			return;
		}

		// The count is checked before any element is inspected, so four directives throw even when
		// one of them is null.
		if (Directives.Count > MaxDirectives)
		{
			throw new ArgumentOutOfRangeException(
				paramName,
				Directives.Count,
				$"A suggest button must contain at most {MaxDirectives} directives.");
		}

		// Each non-null directive validates only its own timeout; its type and other fields are
		// not checked here.
		foreach (Directive directive in Directives)
		{
			if (directive is null)
			{
				throw new ArgumentException("Button directives must not contain null values.", paramName);
			}

			directive.Validate(paramName);
		}
	}
}
