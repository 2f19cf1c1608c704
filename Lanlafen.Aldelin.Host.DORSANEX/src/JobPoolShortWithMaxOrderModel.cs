/*
 * Id-and-name job pool model extended with a maximum order value.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobPoolShortWithMaxOrderModel : IdNameModel
  {
    public int MaxOrder { get; set; }
  }
}
