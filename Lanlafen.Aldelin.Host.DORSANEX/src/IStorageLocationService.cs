namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Basic CRUD for storage locations, as the storage location controller serves them.
	/// </summary>
	public interface IStorageLocationService : ICrudService<StorageLocationDto>
	{
	}
}
