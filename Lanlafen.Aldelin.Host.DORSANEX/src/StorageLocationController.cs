/*
 * Storage location CRUD endpoints inherited from CrudController, backed by
 * IStorageLocationService.
 */
using Microsoft.AspNetCore.Authorization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
public class StorageLocationController(IStorageLocationService storageLocationService)
    : CrudController<StorageLocationDto>(storageLocationService);
