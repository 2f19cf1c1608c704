/*
 * Storage unit CRUD endpoints inherited from CrudController, backed by IStorageUnitService.
 */
using Microsoft.AspNetCore.Authorization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
public class StorageUnitController(IStorageUnitService storageUnitService)
    : CrudController<StorageUnitDto>(storageUnitService);
