using System.Text.Json.Serialization;
using Yandex.Messenger.Transport.Json;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>Top-level buttons attached to an outgoing message.</summary>
/// <remarks><a href="https://yandex.ru/dev/messenger/doc/ru/api-requests/message-send-text">Message API reference</a></remarks>
[JsonConverter(typeof(SuggestButtonsJsonConverter))]
public sealed record SuggestButtons
{
	/// <summary>Maximum number of buttons, counted across every row.</summary>
	public const int MaxButtons = 100;

	/// <summary>
	/// Gets or sets how buttons are displayed to the user.
	/// <see langword="false" /> displays every button in a single horizontally scrolling row; <see langword="true" />
	/// displays them in multiple rows as in <see cref="Buttons" />.
	/// </summary>
	public bool? Layout { get; init; }

	/// <summary>Gets or sets whether buttons remain visible after click.</summary>
	public bool? Persist { get; init; }

	/// <summary>Gets or sets button rows.</summary>
	public IReadOnlyList<IReadOnlyList<InlineSuggestButton>>? Buttons { get; init; }

	/// <summary>Creates a single-row button layout accepted by the messenger API.</summary>
	/// <remarks>
	/// <paramref name="buttons" /> is enumerated immediately. The original collection is not retained or mutated.
	/// </remarks>
	/// <exception cref="ArgumentNullException"><paramref name="buttons" /> is <see langword="null" />.</exception>
	/// <exception cref="ArgumentException"><paramref name="buttons" /> contains a null button.</exception>
	public static SuggestButtons SingleRow(IEnumerable<InlineSuggestButton> buttons, bool persist = false)
	{
		ArgumentNullException.ThrowIfNull(buttons);

		// Null elements throw ArgumentNullException, which derives from ArgumentException, so both
		// documented exceptions hold.
		InlineSuggestButton[] row = [.. buttons.Select(button =>
			button ?? throw new ArgumentNullException(nameof(buttons)))];
		// Layout false asks for the single horizontally scrolling row, and the buttons are still
		// wrapped as one row because Buttons is always a list of rows.
		return new()
		{
			Layout = false,
			Persist = persist,
			Buttons = [row],
		};
	}

	/// <summary>Creates a multi-row button layout accepted by the messenger API.</summary>
	/// <remarks><paramref name="rows" /> and each inner row are enumerated immediately.</remarks>
	/// <exception cref="ArgumentNullException"><paramref name="rows" /> or one of its rows is <see langword="null" />.</exception>
	/// <exception cref="ArgumentException"><paramref name="rows" /> or one of its rows contains a null button.</exception>
	public static SuggestButtons Rows(IEnumerable<IEnumerable<InlineSuggestButton>> rows, bool persist = false)
	{
		ArgumentNullException.ThrowIfNull(rows);

		IReadOnlyList<InlineSuggestButton>[] buttonRows = [.. rows.Select(row =>
		{
			ArgumentNullException.ThrowIfNull(row);
			// Each row is copied to an array here, so later changes to the caller's row sequences
			// do not affect the result.
			return (IReadOnlyList<InlineSuggestButton>)[.. row.Select(button =>
				button ?? throw new ArgumentNullException(nameof(rows)))];
		})];
		// Layout true keeps the row structure as given, including empty rows.
		return new()
		{
			Layout = true,
			Persist = persist,
			Buttons = buttonRows,
		};
	}

	internal void Validate(string paramName)
	{
		int count = 0;
		// A null Buttons is treated as an empty layout and passes.
		foreach (IReadOnlyList<InlineSuggestButton> row in Buttons ?? [])
		{
			if (row is null)
			{
				throw new ArgumentException("suggest_buttons rows must not contain null values.", paramName);
			}

			foreach (InlineSuggestButton button in row)
			{
				if (button is null)
				{
					throw new ArgumentException("suggest_buttons must not contain null buttons.", paramName);
				}

				// The count runs across all rows, not per row: two rows of 60 fail on the 101st
				// button. It is checked before the button's own validation, so an oversized set
				// reports the count first.
				if (++count > MaxButtons)
				{
					throw new ArgumentOutOfRangeException(
						paramName,
						count,
						$"suggest_buttons must contain at most {MaxButtons} buttons.");
				}

				button.Validate(paramName);
			}
		}
	}
}
