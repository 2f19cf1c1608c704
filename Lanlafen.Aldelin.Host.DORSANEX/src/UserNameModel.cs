/*
 * Holds a user's id, SID and display name; SID and DisplayName are required.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UserNameModel
{
	public long Id { get; set; }

	public required string SID
	{
		get;
		set;
	}

	public required string DisplayName
	{
		get;
		set;
	}
}
