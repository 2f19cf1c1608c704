using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Product row of the products reference book, with the product's extra field values.
/// </summary>
public class ReferenceBookOfProductsModel : ExtraFieldsOwner
{
    public long Id { get; set; }

    public string Code { get; set; }

    public string Name { get; set; }

    public string Category { get; set; }

    public ReferenceBookOfProductTypeModel Type { get; set; }

    public IdNameModel Department { get; set; }

    public string Comment { get; set; }

    public ReferenceBookOfProductsModel(ReferenceBookOfProducts product)
    {
        Id = product.Id;
        Code = product.Code;
        Name = product.Name;
        Category = product.Category;
        // Type and Department are optional; they stay null when the product has none.
        if (product.Type != null)
        {
            Type = new ReferenceBookOfProductTypeModel(product.Type);
        }
        if (product.Department != null)
        {
            Department = new IdNameModel
            {
                Id = product.Department.Id,
                Name = product.Department.Name
            };
        }
        Comment = product.Comment;
    }
}
