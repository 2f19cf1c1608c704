using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Notification;
using DORSANEX.ToolManagement.Common;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Services;

public class FileService
{
    private readonly IRepositoryBase<FileStorage, FileStorage> repository;
    private readonly FnvHashCodeBuilder fnvHashCodeBuilder;

    /// <summary>
    /// The file bytes are left out so that callers get only the metadata.
    /// </summary>
    private FileStorageWithoutData Map(FileStorage fileStorage)
    {
        return new FileStorageWithoutData()
        {
            Id = fileStorage.Id,
            Hash = fileStorage.Hash,
            MediaType = fileStorage.MediaType,
            Name = fileStorage.Name
        };
    }

    /// <summary>
    /// The hash is computed over the whole byte array and stored with the file. A file already
    /// stored with the same hash and name is returned instead of a new one; either way the return
    /// value is the record without its data.
    /// </summary>
    public FileStorageWithoutData GetOrCreate(byte[] data, string name, string mediaType)
    {
        var hash = fnvHashCodeBuilder.Build(data);

        var stored = repository.Get().FirstOrDefault(x => x.Hash == hash && x.Name == name);
        if (stored != null)
            return Map(stored);

        return Map(repository.Add(new FileStorage
        {
            Data = data,
            Name = name,
            Hash = hash,
            MediaType = mediaType
        }));
    }

    public FileService(IRepositoryBase<FileStorage, FileStorage> repository, INotificationService<FileStorage> notificationService, FnvHashCodeBuilder fnvHashCodeBuilder)
    {
        this.repository = repository;
        this.fnvHashCodeBuilder = fnvHashCodeBuilder;
    }
}
