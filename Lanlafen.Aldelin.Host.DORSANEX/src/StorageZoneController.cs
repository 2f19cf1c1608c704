/*
 * Storage zone CRUD endpoints inherited from CrudController, backed by IStorageZoneService.
 */
using Microsoft.AspNetCore.Authorization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
public class StorageZoneController(IStorageZoneService storageZoneService)
    : CrudController<StorageZoneDto>(storageZoneService);
