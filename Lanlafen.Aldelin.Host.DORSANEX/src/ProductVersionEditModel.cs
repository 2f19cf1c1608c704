/*
 * Edit model for product versions that adds nothing to the base version fields.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductVersionEditModel : VersionEditModel
{
  public ProductVersionEditModel(ProductVersion version) : base(version)
  {
  }

  public ProductVersionEditModel()
  {
  }
}
