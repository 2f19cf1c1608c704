/*
 * Barcode login model whose display name is five asterisks, overwriting the provider key that the
 * base constructor copies there.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class BarcodeLoginModel: UserLoginModel
  {
    private const string MaskedDisplayName = "*****";

    public string Barcode { get; set; }

    /// <inheritdoc />
    public BarcodeLoginModel(BarcodeLogin login) :
      base(login)
    {
      DisplayName = MaskedDisplayName;
    }

    public BarcodeLoginModel()
    {
    }
  }
}
