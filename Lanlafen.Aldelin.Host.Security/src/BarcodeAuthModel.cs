/*
 * Carries a single barcode; OperatorLoginModel.TryCastToBarcodeModel builds one from operator
 * input.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class BarcodeAuthModel
  {
    public string Barcode { get; set; }
  }
}
