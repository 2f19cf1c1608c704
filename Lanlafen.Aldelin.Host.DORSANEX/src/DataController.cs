/*
 * Serves two authorized read endpoints over the domain model. One loads a stored object by key and
 * hands it to the common mapper. The other builds one type model per domain type, joining the type
 * id with a caption from the title service and an icon from the type register. The domain is
 * obtained once in the constructor through the resolver and kept for the controller's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Context;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class DataController : ControllerBase
{
  private readonly IDatabaseContext dbContext;
  private readonly Domain domain;
  private readonly ITypeInfoRegister typeInfoRegister;
  private readonly ICommonDataMapper commonDataMapper;
  private readonly ITitleService titleService;

  public DataController(
    IDatabaseContext dbContext,
    IDomainResolver domainResolver,
    ITypeInfoRegister typeInfoRegister,
    ICommonDataMapper commonDataMapper,
    ITitleService titleService)
  {
    this.dbContext = dbContext;
    // Through the resolver: a Domain resolved from the request's container would be disposed with it.
    this.domain = domainResolver.Demand();
    this.typeInfoRegister = typeInfoRegister;
    this.commonDataMapper = commonDataMapper;
    // Of the injected dependencies, only the title service is null-checked here; a null one fails
    // construction with ArgumentNullException, while the others are stored as given.
    this.titleService = titleService ?? throw new ArgumentNullException(nameof(titleService));
  }

  [HttpGet("getObject/{key}")]
  public DorsanexDomainObjectModel GetObject(long key)
  {
    // The "as" cast yields null when the key is missing or the stored object is not a
    // DORSANEXDomainObject; the mapper receives that null either way.
    var dorsanexObject = dbContext.Session.Query.SingleOrDefault<IDPADomainObject>(key) as DORSANEXDomainObject;
    return commonDataMapper.GetObjectModelSafely(dorsanexObject);
  }

  [HttpGet("getTypes")]
  public DorsanexObjectTypeModel[] GetTypes()
  {
    var result = new List<DorsanexObjectTypeModel>();
    // Entries come out in the order domain.Model.Types enumerates them, one per type with no
    // filtering.
    foreach (var type in domain.Model.Types)
    {
      var t = type.UnderlyingType;
      var typeId = type.TypeId;
      // A type with no entry in the register still appears in the list, with FontAwesomeIcon.None
      // instead of an icon.
      var icon = typeInfoRegister.TryGetTypeInfo(typeId, out var dorsanexTypeInfo)
        ? dorsanexTypeInfo.Icon
        : FontAwesomeIcon.None;
      var title = titleService.GetCaption(t);
      result.Add(new DorsanexObjectTypeModel
      {
        TypeId = typeId,
        TypeTitle = title,
        Icon = icon
      });
    }

    return result.ToArray();
  }
}
