/*
 * Keeps the raw message bytes of a RabbitMQ task so they can be resent to the done or error
 * destinations.
 */
namespace DORSANEX.Core.ImportExport
{
  /// <inheritdoc />
  public class RabbitTaskContext : ITaskContext 
  {
    public byte[] Body { get; }


    /// <inheritdoc />
    public override string ToString()
    {
      return "RabbitMQ task";
    }

    public RabbitTaskContext(byte[] body)
    {
      Body=body;
    }
  }
}
