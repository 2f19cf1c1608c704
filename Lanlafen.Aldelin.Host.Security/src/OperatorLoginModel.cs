/*
 * Operator credentials given as login and password or as a barcode, with an optional approval id;
 * the Try methods turn it into the matching auth model.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class OperatorLoginModel
  {
    public string Login { get; set; }
    public string Password { get; set; }
    public string Barcode { get; set; }
    public long? ApprovalId { get; set; }

    /// <summary>
    /// True only when all three are null or empty; a string of spaces counts as content.
    /// </summary>
    public bool IsEmpty()
    {
      return string.IsNullOrEmpty(Login) && string.IsNullOrEmpty(Password) && string.IsNullOrEmpty(Barcode);
    }

    public bool TryCastToLoginModel(out LoginModel model)
    {
      model = null;
      // Both login and password must be non-empty; one without the other returns false with a null
      // model.
      if (string.IsNullOrEmpty(Login) || string.IsNullOrEmpty(Password))
      {
        return false;
      }
      model = new() { UserName = Login, Password = Password };
      return true;
    }
    public bool TryCastToBarcodeModel(out BarcodeAuthModel model)
    {
      model = null;
      if (string.IsNullOrEmpty(Barcode))
      {
        return false;
      }
      model = new() { Barcode = Barcode };
      return true;
    }
  }
}
