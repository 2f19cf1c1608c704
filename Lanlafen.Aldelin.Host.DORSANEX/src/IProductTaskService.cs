/*
 * Creates, updates and removes products and product versions from XML models. A product is
 * addressed either by its code or by passing the entity itself. A version is addressed by the
 * product together with a version number. The create-or-update methods handle both the new and the
 * existing case in a single call.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public interface IProductTaskService
  {
    public ReferenceBookOfProducts CreateProduct(ProductXml productXml);
    
    public ReferenceBookOfProducts UpdateProduct(string oldCode, ProductXml productXml);
    public ReferenceBookOfProducts UpdateProduct(ReferenceBookOfProducts product, ProductXml productXml);
    public ReferenceBookOfProducts CreateOrUpdateProduct(ProductXml productXml);
    
    public void RemoveProduct(string code);

    public ProductVersion CreateProductVersion(string productCode, ProductVersionXml version);
    public ProductVersion CreateProductVersion(ReferenceBookOfProducts product, ProductVersionXml version);

    public ProductVersion UpdateProductVersion(string productCode, int oldVersionNumber, ProductVersionXml version);
    public ProductVersion UpdateProductVersion(ReferenceBookOfProducts product, int oldVersionNumber, ProductVersionXml version);
    /// <summary>
    /// Unlike the other version methods, this one takes no XML, only a product code and a status.
    /// </summary>
    public ProductVersion CreateOrUpdateLastProductVersionStatus(string productCode, Status status);
    public ProductVersion CreateOrUpdateProductVersion(string productCode, ProductVersionXml version);
    public ProductVersion CreateOrUpdateProductVersion(ReferenceBookOfProducts product, ProductVersionXml version);
    public void RemoveProductVersion(string productCode, int versionNumber);
  }
}
