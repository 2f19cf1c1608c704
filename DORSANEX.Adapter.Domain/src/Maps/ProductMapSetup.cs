/*
 * Maps product reference-book entities to product DTOs. The DTO-side map copies Id, Name and Code
 * straight across.
 */
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;

namespace DORSANEX.Adapter.Domain.Maps;

public class ProductMapSetup : MapSetup<ReferenceBookOfProducts, ProductDto> {
   /// <summary>
   /// No Set rules are declared here, so this map writes nothing from a DTO onto the entity.
   /// </summary>
   public override PropertiesMap<ReferenceBookOfProducts, ProductDto> GetEntityPropertiesMapping(){
      return PropertiesMapBuilder().Build();
   }

   public override DtoPropertiesMap<ProductDto, ReferenceBookOfProducts> GetMappingToDto(){
      return new DtoPropertiesMapBuilder<ProductDto, ReferenceBookOfProducts>()
         .Set(x => x.Id, x => x.Id)
         .Set(x => x.Name, x => x.Name)
         .Set(x => x.Code, x => x.Code)
         .Build();
   }
}
