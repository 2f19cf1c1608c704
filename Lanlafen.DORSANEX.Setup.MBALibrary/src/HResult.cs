/*
 * Reports a status code as successful when it is zero or positive.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  internal class HResult
  {
    public static bool Succeeded(int status)
    {
      return (status >= 0);
    }
  }
}
