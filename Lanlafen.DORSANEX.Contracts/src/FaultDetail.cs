/*
 * Serializable exception description: message, stack trace and a nested FaultDetail for the inner
 * exception, forming a chain that ends where InnerException is null.
 */
namespace Lanlafen.DORSANEX.Contracts
{
  public class FaultDetail
  {
    public string Message { get; set; }
    
    public string StackTrace { get; set; }
    
    public FaultDetail InnerException { get; set; }

    public FaultDetail(string message, string stackTrace, FaultDetail innerException)
    {
      Message = message;
      StackTrace = stackTrace;
      InnerException = innerException;
    }
  }
}
