/*
 * Maps product versions to their DTOs, copying Id and Name directly. The owning Product goes
 * through SetByMap rather than a plain Set.
 */
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using ProductVersionDto = DORSANEX.Adapter.Dto.ProductVersionDto;

namespace DORSANEX.Adapter.Domain.Maps;

public class ProductVersionMapSetup : MapSetup<ProductVersion, ProductVersionDto> {
   /// <summary>
   /// No Set rules are declared here, so this map writes no DTO field onto a product version.
   /// </summary>
   public override PropertiesMap<ProductVersion, ProductVersionDto> GetEntityPropertiesMapping(){
      return PropertiesMapBuilder().Build();
   }

   public override DtoPropertiesMap<ProductVersionDto, ProductVersion> GetMappingToDto(){
      return new DtoPropertiesMapBuilder<ProductVersionDto, ProductVersion>()
         .Set(x => x.Id, x => x.Id)
         .Set(x => x.Name, x => x.Name)
         .SetByMap(x => x.Product, x => x.Product)
         .Build();
   }
}
