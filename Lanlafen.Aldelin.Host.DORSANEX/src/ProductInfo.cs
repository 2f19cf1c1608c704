/*
 * Plain holder pairing a product's id and name with its rejected, accepted and unknown quantities.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ProductInfo
  {
    public long ProductId { get; set; }
    public string ProductName { get; set; }
    public decimal RejectedQuantity { get; set; }
    public decimal AcceptedQuantity { get; set; }
    public decimal UnknownQuantity { get; set; }
  }
}
