/*
 * Replaces the image attached to an equipment record for the work center info grid. Reads,
 * creation and edits come from the generic grid base class, and UpdateImage adds only the file
 * swap, loading the equipment by the work center id it is given.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Lanlafen.Aldelin.Host.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Notification;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.DORSANEX.LicenseManagement;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterInfoRepository : GridDtoRepository<Equipment, WorkCenterInfoViewModel, WorkCenterInfoInputModel>, IWorkCenterInfoRepository
{
  public WorkCenterInfoRepository(
    IEntityFactory<Equipment, WorkCenterInfoInputModel> entityFactory,
    IDatabaseContext dbContext,
    IMapperBase<Equipment, WorkCenterInfoViewModel> entityMapper,
    INotificationService<WorkCenterInfoViewModel> notificationService)
    : base(dbContext, entityFactory, entityMapper, notificationService)
  {
  }

    public void UpdateImage(WorkCenterInfoInputFileModel dto)
    {
        if (dto == null) throw new ArgumentNullException(nameof(dto));
        var entity = dbContext.Session.Query.Single<Equipment>(dto.WorkCenterId);

        // The old image is removed before the new one is checked, so a call with an empty file
        // name or null file data clears the image instead of keeping it.
        entity.Image?.Remove();
        if (!String.IsNullOrEmpty(dto.FileName) && dto.FileData != null)
        {
            entity.Image = new File(dto.FileName, dto.FileData);
        }
    }
}
