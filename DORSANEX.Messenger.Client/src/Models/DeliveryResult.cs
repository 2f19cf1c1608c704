/*
 * Describes one recipient's delivery outcome, built through three factory methods: Ok, Fail and
 * Queued, where Queued leaves SendDuration at zero.
 */
namespace DORSANEX.Messenger.Client.Models;

public class DeliveryResult
{
	public Recipient			Recipient		{ get; set; }
	public DeliveryStatus		DeliveryStatus	{ get; set; }
	public string				Error			{ get; set; }
	/// <summary>
	/// Elapsed send time in milliseconds, taken from TimeSpan.TotalMilliseconds by the factories.
	/// </summary>
	public double				SendDuration	{ get; set; }

	public static DeliveryResult Ok(Recipient recipient, DeliveryStatus deliveryStatus, TimeSpan sendDuration) => new ()
	{
		Recipient 		= recipient,
		DeliveryStatus 	= deliveryStatus,
		SendDuration	= sendDuration.TotalMilliseconds
	};

	/// <summary>
	/// Stores the full exception text, stack trace included, and forces the Error status.
	/// </summary>
	public static DeliveryResult Fail(Recipient recipient, Exception ex, TimeSpan sendDuration) => new ()
	{
		Recipient 		= recipient,
		DeliveryStatus 	= DeliveryStatus.Error,
		Error			= ex.ToString(),
		SendDuration	= sendDuration.TotalMilliseconds
	};

	public static DeliveryResult Queued(Recipient recipient) => new ()
	{
		Recipient 		= recipient,
		DeliveryStatus 	= DeliveryStatus.Queued
	};
}
