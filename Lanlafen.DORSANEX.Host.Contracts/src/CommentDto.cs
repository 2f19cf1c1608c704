/*
 * Wraps one free-text comment as a request body of its own.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class CommentDto
{
    public string Comment { get; set; }
}
