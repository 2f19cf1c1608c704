/*
 * Turns an upload request into a pack of control programs to send to work-center channels, either
 * as a preview or as queued work. Prepare and Push both resolve the request into work-center
 * items, looked up through scoped equipment and device services, and program items, loaded from
 * program versions, subprogram versions and document links inside one system session. Every
 * work-center channel is then paired with every program. Prepare only returns that cross product.
 * Push wraps it in an UploadPackProgress, parks it in requests and chains ProcessQueue onto the
 * previous processing task, which moves it into processingPacks, where Get, GetGrid and Stop find
 * it.
 */
using System.Text;
using System.Security.Cryptography;
using Lanlafen.Core;
using Lanlafen.Orm;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class UploadProgramManager
{
    /// <summary>
    /// Number of finished packs kept in processingPacks after each ProcessQueue run. Packs still in
    /// one of inProcessStates are neither counted nor removed.
    /// </summary>
    private const int maxCompletedPacks = 100;
    private readonly UploadProgramQueue queueHolder;
    /// <summary>
    /// Tail of the chain of ProcessQueue continuations. Push replaces it with a continuation of
    /// itself, so one run starts only after the previous one has ended. It starts completed so that
    /// the first Push is processed at once.
    /// </summary>
    private Task currentProcessingTask;
    private readonly IUserStore userStore;
    private readonly DocumentLinkLoader documentLinkLoader;
    private readonly UploadProgramPackNotificationService notificationService;
    private readonly IInScopeExecutor<IEquipmentDataService> workCenterServiceScopeExecutor;
    private readonly IInScopeExecutor<IDeviceDataService> deviceServiceScopeExecutor;
    private readonly ISystemSessionExecutor sessionExecutor;
    /// <summary>
    /// Packs accepted by Push but not yet moved by ProcessQueue, keyed by pack identifier.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, UploadPackProgress> requests = [];
    /// <summary>
    /// Packs handed to the upload queue. Finished ones stay here, so they can still be read, until
    /// the cleanup in ProcessQueue removes and disposes them.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, UploadPackProgress> processingPacks = [];
    /// <summary>
    /// States that count as unfinished. A pack in any other state can be removed by the cleanup.
    /// </summary>
    private readonly ProgressState[] inProcessStates = [ProgressState.InQueue, ProgressState.InProgress, ProgressState.Prepare];

    public UploadProgramManager(IUserStore userStore,
        DocumentLinkLoader documentLinkLoader,
        UploadProgramPackNotificationService notificationService,
        UploadProgramQueue queueHolder,
        IInScopeExecutor<IEquipmentDataService> workCenterServiceScopeExecutor,
        IInScopeExecutor<IDeviceDataService> deviceServiceScopeExecutor,
        ISystemSessionExecutor sessionExecutor)
    {
        currentProcessingTask = Task.CompletedTask;
        this.userStore = userStore;
        this.documentLinkLoader = documentLinkLoader;
        this.notificationService = notificationService;
        this.workCenterServiceScopeExecutor = workCenterServiceScopeExecutor;
        this.deviceServiceScopeExecutor = deviceServiceScopeExecutor;
        this.sessionExecutor = sessionExecutor;
        this.queueHolder = queueHolder;
    }

    /// <summary>
    /// Resolves each requested work center and channel, in request order, into a WorkCenterItem. A
    /// missing work center, or one without a server or driver, becomes an error on its item rather
    /// than an exception, so the pack still lists it. Duplicate entries are not merged.
    /// </summary>
    private WorkCenterItem[] BuildWorkCenterItems(UploadRequest request)
    {
        var workCenters = new List<WorkCenterItem>();

        foreach (var workCenterItem in request.WorkCenters)
        {
            // The boolean result of TryGetAvailableEquipment is discarded. A null model is what
            // marks the work center as not found further down.
            var workCenter = workCenterServiceScopeExecutor.ExecuteRead(workCenterService =>
            {
                workCenterService.TryGetAvailableEquipment(workCenterItem.WorkCenter, out EquipmentDriverInfoModel equipmentInfoModel);
                return equipmentInfoModel;
            });

            // Channel names are fetched only for a found work center. Otherwise the empty
            // dictionary makes every channel fall back to a generated name.
            var channelsWithNames = workCenter != null
                ? deviceServiceScopeExecutor.ExecuteRead(deviceService => deviceService.GetChannelsWithNames(workCenter.Id))
                : [];

            // Example: channel 2 with no stored name gets the name "Channel 2".
            if (!channelsWithNames.TryGetValue(workCenterItem.Channel, out var channelName))
                channelName = $"Channel {workCenterItem.Channel}";

            // The item is built and added before the checks so that an unfound work center still
            // appears. In that case it has an empty name and path, server 0 and an empty driver
            // identifier.
            var workCenterItemResult = new WorkCenterItem
            {
                Id = workCenterItem.WorkCenter,
                Name = workCenter?.Name ?? string.Empty,
                Path = workCenter?.DepartmentName ?? string.Empty,
                Channel = workCenterItem.Channel,
                ChannelName = channelName,
                ServerId = workCenter?.ServerId ?? 0L,
                DriverIdentifier = workCenter?.DriverIdentifier ?? Guid.Empty
            };

            workCenters.Add(workCenterItemResult);

            // A work center that was not found gets only this one error. The continue skips the
            // server and driver checks, which need a found work center.
            if (workCenter == null)
            {
                workCenterItemResult.AddError($"Work center '{workCenterItem.WorkCenter}' not found");
                continue;
            }

            // These two checks are independent, so one work center can carry both errors.
            if (workCenter is { ServerId: null })
                workCenterItemResult.AddError($"Server is not specified at work center '{workCenter.Name}'");
            if (workCenter?.DriverIdentifier == Guid.Empty)
                workCenterItemResult.AddError($"Driver identifier is not specified at work center '{workCenter.Name}'");
        }

        return workCenters.ToArray();
    }

    /// <summary>
    /// Runs all three lookups inside a single system-session callback, because the ORM queries
    /// below need that session. Each requested id that was not loaded gets a placeholder item
    /// carrying an error instead of being dropped.
    /// </summary>
    private ProgramItem[] BuildProgramItems(UploadRequest request)
    {
        var items = new List<ProgramItem>();

        sessionExecutor.Execute(() =>
        {
            var programVersionIdList = request.ProgramVersions.Select(programVersion => programVersion.Id).ToArray();
            var subprogramVersionIdList = request.SubprogramVersions.Select(subprogramVersion => subprogramVersion.Id).ToArray();
            // Only program versions flagged with AttachLinkedSubprograms pull in their linked
            // subprograms. Explicitly requested subprogram ids are loaded regardless of this flag.
            var programVersionIdListRequiredSubprograms = request.ProgramVersions.Where(programVersion => programVersion.AttachLinkedSubprograms).Select(programVersion => programVersion.Id).ToArray();
            var programLinkIdList = request.ProgramLinks.Select(link => link.Id).ToArray();

            var programVersions = GetProgramVersionProgramItems(programVersionIdList);
            var subprogramVersions =
                GetSubprogramVersionProgramItems(programVersionIdListRequiredSubprograms, subprogramVersionIdList);
            var programLinks = GetProgramLinkProgramItems(programLinkIdList);

            items.AddRange(programVersions.Values);
            items.AddRange(subprogramVersions.Values);
            items.AddRange(programLinks.Values);

            // A requested id is reported missing when its lookup dictionary has no entry for it.
            // Ids that were found need nothing more, since the dictionary values were already
            // added above.
            foreach (var programVersion in request.ProgramVersions)
            {
                if (!programVersions.ContainsKey(programVersion.Id))
                {
                    var item = new ProgramItem($"Program version '{programVersion.Id}' not found")
                    {
                        Id = programVersion.Id,
                        Source = ControlProgramSource.ProgramVersion
                    };
                    items.Add(item);
                }
            }

            foreach (var subprogramVersion in request.SubprogramVersions)
            {
                if (!subprogramVersions.ContainsKey(subprogramVersion.Id))
                {
                    var item = new ProgramItem($"Subprogram version '{subprogramVersion.Id}' not found")
                    {
                        Id = subprogramVersion.Id,
                        Source = ControlProgramSource.ProgramVersion
                    };
                    items.Add(item);
                }
            }

            foreach (var programLink in request.ProgramLinks)
            {
                if (!programLinks.ContainsKey(programLink.Id))
                {
                    var item = new ProgramItem($"Program link '{programLink.Id}' not found")
                    {
                        Id = programLink.Id,
                        Source = ControlProgramSource.Link
                    };
                    items.Add(item);
                }
            }
        });

        return items.Distinct().ToArray();
    }

    /// <summary>
    /// Loads the requested program versions into ProgramItems keyed by id. A version without a file
    /// gets empty data. Ids absent from the store are simply missing from the result, which is how
    /// BuildProgramItems detects them. It is only called inside the session callback.
    /// </summary>
    private Dictionary<long, ProgramItem> GetProgramVersionProgramItems(long[] programVersionIdList)
    {
        var programVersions = Query.All<VersionOfControlProgram>()
            .Where(v => programVersionIdList.Contains(v.Id))
            .Distinct()
            .ToDictionary(
                v => v.Id,
                v => new ProgramItem
                {
                    Id = v.Id,
                    Source = ControlProgramSource.ProgramVersion,
                    Name = v.Name,
                    FileName = v.FileName,
                    Data = v.File?.Data ?? [],
                    Deployed = v.IsAccepted,
                    ModificationDate = v.FileModificationDate,
                    Category = v.ControlProgram.Category,
                    Comment = v.ControlProgram.Comment,
                });

        return programVersions;
    }

    /// <summary>
    /// Left-joins subprogram versions to their links with control program versions, matching on the
    /// subprogram. A row qualifies if its version is active and linked to a program version that
    /// asked for subprograms, or if its id was requested directly. Example: program version 10 asks
    /// for subprograms and its subprogram has active version 5 and inactive version 4. Only 5 is
    /// loaded, unless 4 is listed explicitly.
    /// </summary>
    private Dictionary<long, ProgramItem> GetSubprogramVersionProgramItems(long[] programVersionIdListRequiredSubprograms, long[] subprogramVersionIdList)
    {
        var subprograms = Query.All<SubprogramVersion>()
            .LeftJoin(
                Query.All<SubprogramToControlProgramVersionLink>(),
                sv => sv.Subprogram,
                l => l.Subprogram,
                (sv, l) => new { subprogramVersion = sv, programVersionId = l.VersionOfControlProgram.Id })
            .Where(x =>
                (x.subprogramVersion.VersionStatus == Status.Active && programVersionIdListRequiredSubprograms.Contains(x.programVersionId)) ||
                subprogramVersionIdList.Contains(x.subprogramVersion.Id)
            )
            .Select(x => x.subprogramVersion)
            .Distinct()
            .ToDictionary(
                sv => sv.Id,
                sv => new ProgramItem
                {
                    Id = sv.Id,
                    Source = ControlProgramSource.SubprogramVersion,
                    Name = sv.Name,
                    FileName = sv.FileName,
                    Data = sv.File?.Data ?? [],
                    Category = sv.Subprogram.Category,
                    Comment = sv.Subprogram.Comment,
                });

        return subprograms;
    }

    /// <summary>
    /// Keeps only links of type ControlProgram with a requested id, and downloads each file now, so
    /// the content is captured when the pack is built. A failed download becomes an error item for
    /// that link, and the other links are still loaded.
    /// </summary>
    private Dictionary<long, ProgramItem> GetProgramLinkProgramItems(long[] programLinkIdList)
    {
        var links = Query.All<JobDocumentLink>()
            .Where(link => link.DocumentType == DocumentLinkType.ControlProgram && programLinkIdList.Contains(link.Id))
            .Distinct()
            .ToArray();

        var programItems = new Dictionary<long, ProgramItem>();

        foreach (var link in links)
        {
            try
            {
                var (name, data) = GetFileData(link);
                programItems.Add(link.Id, new ProgramItem
                {
                    Id = link.Id,
                    Source = ControlProgramSource.Link,
                    Name = name, FileName = name,
                    Data = data
                });
            }
            catch (Exception ex)
            {
                var item = new ProgramItem($"Program link '{link.Id}' downloading error: {ex.Message}")
                {
                    Id = link.Id,
                    Source = ControlProgramSource.Link
                };
                programItems[link.Id] = item;
            }
        }

        return programItems;
    }

    /// <summary>
    /// Buffers the whole media stream in memory and returns the loader's file name with the bytes.
    /// The caller uses that name as both Name and FileName.
    /// </summary>
    private (string, byte[]) GetFileData(JobDocumentLink link)
    {
        var mediaStream = documentLinkLoader.GetMediaStream(link.Link);

        using var memoryStream = new MemoryStream();
        mediaStream.Stream.CopyTo(memoryStream);

        byte[] bytes = memoryStream.ToArray();
        mediaStream.Stream.Dispose();

        return (mediaStream.FileName, bytes);
    }

    /// <summary>
    /// Each pass snapshots the keys of requests and moves every pending pack into processingPacks.
    /// It subscribes the notification service to the pack's notifications and enqueues each of its
    /// item groups under the program item id. The outer loop repeats until requests is empty, so
    /// packs pushed during a pass are picked up in the same run.
    /// </summary>
    private void ProcessQueue(Task prevTask)
    {
        while (!requests.IsEmpty)
        {
            foreach (var requestIdentifier in requests.Keys.ToArray())
            {
                // TryRemove may fail when Stop has already removed the pack after the snapshot.
                // That pack is then skipped and never queued.
                if (requests.TryRemove(requestIdentifier, out var request))
                {
                    processingPacks.TryAdd(request.PackIdentifier, request);
                    request.Subscribe<ProcessNotificationItem>(notificationService.Register);
                    foreach (var programItemId in request.Items.Keys)
                    {
                        queueHolder.Enqueue(programItemId, request.Items[programItemId]);
                    }
                }
            }

        }

        // Clean
        foreach (var optionsIdentifier in processingPacks.Where(p => !p.Value.State.In(inProcessStates))
                     .OrderByDescending(p => p.Value.CreatedAt).Select(p => p.Key).Skip(maxCompletedPacks).ToArray())
        {
            // The cleanup above sorts finished packs newest first and skips the first
            // maxCompletedPacks. Example: with 130 finished packs, the 30 oldest are removed and
            // disposed. Unfinished packs are never selected.
            if (processingPacks.TryRemove(optionsIdentifier, out var optionsProgress))
            {
                optionsProgress.Dispose();
            }
        }
    }

    /// <summary>
    /// Derives a deterministic item identifier from pack id, work center id, channel and program
    /// id. These give 16 + 8 + 4 + 8 = 36 bytes, and MD5 turns them into the 16 bytes a Guid needs.
    /// The same inputs always give the same identifier, so a preview and a pushed pack with the
    /// same pack identifier get matching item ids.
    /// </summary>
    private Guid GenerateItemIdentifier(Guid packIdentifier, long workCenterId, int channel, long programId)
    {
        var inputBytes = packIdentifier.ToByteArray()
            .Concat(BitConverter.GetBytes(workCenterId))
            .Concat(BitConverter.GetBytes(channel))
            .Concat(BitConverter.GetBytes(programId)).ToArray();
        var hashBytes = MD5.HashData(inputBytes);
        return new Guid(hashBytes);
    }

    /// <summary>
    /// Orders items by work center name, then channel name, program source and program name. Both
    /// previews and the grid use this display order.
    /// </summary>
    private static IEnumerable<ProgramLoadingFlatItem> SortLoadingItems(IEnumerable<ProgramLoadingFlatItem> items)
    {
        return items.OrderBy(x => x.WorkCenterName).ThenBy(x => x.ChannelName)
            .ThenBy(x => x.ProgramItemSource).ThenBy(x => x.ProgramItemName);
    }

    /// <summary>
    /// Flattens every processing pack into grid rows, newest pack first, with each pack's items
    /// sorted by SortLoadingItems. The author's display name is looked up once per row, and the
    /// rows reflect the current item state each time this is enumerated.
    /// </summary>
    private IEnumerable<ProgramLoadingFlatItem> GetAll()
    {
        return processingPacks.Values.OrderByDescending(x => x.CreatedAt).SelectMany(x =>
            SortLoadingItems(x.Items.Values.SelectMany(items => items.Select(item => new ProgramLoadingFlatItem
            {
                Identifier = item.ItemIdentifier,
                PackIdentifier = item.PackIdentifier,
                TimeStamp = item.LastUpdated,
                Author = userStore.GetUserInfoBySid(x.CreatedBy).DisplayName,
                State = item.State,
                Errors = item.Errors.ToArray(),
                WorkCenterId = item.WorkCenterId,
                WorkCenterName = item.WorkCenterName,
                WorkCenterPath = item.WorkCenterPath,
                Channel = item.WorkCenterChannel,
                ChannelName = item.WorkCenterChannelName,
                ProgramItemId = item.ProgramItemId,
                ProgramItemName = item.ProgramItemName,
                ProgramItemFileName = item.ProgramItemFileName,
                ProgramItemSource = item.ProgramItemSource,
                ProgramItemModificationDate = item.ProgramItemModificationDate,
                ProgramItemIsDeployed = item.ProgramItemDeployed.GetValueOrDefault(),
                ProgramCategory = item.ProgramCategory,
                ProgramComment = item.ProgramComment,
            })))
        );
    }

    /// <summary>
    /// Paging, sorting and filtering are applied in memory over the full flattened list, not in a
    /// database query.
    /// </summary>
    public GridRequestResult<ProgramLoadingFlatItem> GetGrid(GridRequestOptions options)
    {
        return GetAll().AsQueryable().ToGridRequestResult(options);
    }

    /// <summary>
    /// Looks in processingPacks first, then in pending requests, and throws when the identifier is
    /// in neither.
    /// </summary>
    public ProgramPack Get(Guid identifier)
    {
        if (processingPacks.TryGetValue(identifier, out var progress))
        {
            var progressItems = GetAll().Where(item => item.PackIdentifier == identifier).ToArray();
            return new ProgramPack
            {
                Identifier = progress.PackIdentifier,
                State = progress.State,
                Items = progressItems,
                CreatedBy = userStore.GetUserInfoBySid(progress.CreatedBy).DisplayName,
                CreatedAt = progress.CreatedAt,
            };
        }

        // A pending pack has no per-item progress yet. Its rows therefore take the pack's state,
        // creation time and errors instead of item values.
        if (requests.TryGetValue(identifier, out var request))
        {
            var items = SortLoadingItems(request.Items.Values.SelectMany(items => items.Select(x => new ProgramLoadingFlatItem
            {
                Identifier = x.ItemIdentifier,
                PackIdentifier = x.PackIdentifier,
                Author = userStore.GetUserInfoBySid(request.CreatedBy).DisplayName,
                TimeStamp = request.CreatedAt,
                State = request.State,
                Errors = request.Errors.ToArray(),
                WorkCenterId = x.WorkCenterId,
                WorkCenterName = x.WorkCenterName,
                WorkCenterPath = x.WorkCenterPath,
                Channel = x.WorkCenterChannel,
                ChannelName = x.WorkCenterChannelName,
                ProgramItemId = x.ProgramItemId,
                ProgramItemName = x.ProgramItemName,
                ProgramItemFileName = x.ProgramItemFileName,
                ProgramItemSource = x.ProgramItemSource,
                ProgramItemModificationDate = x.ProgramItemModificationDate,
                ProgramItemIsDeployed = x.ProgramItemDeployed.GetValueOrDefault(),
                ProgramCategory = x.ProgramCategory,
                ProgramComment = x.ProgramComment,
            })));

            return new ProgramPack
            {
                Identifier = request.PackIdentifier,
                State = request.State,
                CreatedBy = userStore.GetUserInfoBySid(request.CreatedBy).DisplayName,
                CreatedAt = request.CreatedAt,
                Items = items.ToArray()
            };
        }

        throw new InvalidOperationException("Upload task not found");
    }

    /// <summary>
    /// Builds a preview without storing anything. An empty identifier, or one already used by a
    /// pending or processing pack, is replaced by a new Guid, and the new value is written back
    /// onto the request. Example: 2 channels and 3 programs give 6 items, each carrying the
    /// work-center errors followed by the program errors.
    /// </summary>
    public ProgramPack Prepare(UploadRequest request)
    {
        if (request.PackIdentifier == Guid.Empty || requests.ContainsKey(request.PackIdentifier) ||
            processingPacks.ContainsKey(request.PackIdentifier))
        {
            request.PackIdentifier = Guid.NewGuid();
        }

        var workCenters = BuildWorkCenterItems(request);
        var programItems = BuildProgramItems(request);

        var items = SortLoadingItems(workCenters.SelectMany(workCenter => programItems.Select(program =>
            new ProgramLoadingFlatItem
            {
                Identifier =
                    GenerateItemIdentifier(request.PackIdentifier, workCenter.Id, workCenter.Channel, program.Id),
                PackIdentifier = request.PackIdentifier,
                State = ProgressState.Prepare,
                Errors = workCenter.Errors.Concat(program.Errors).ToArray(),
                WorkCenterId = workCenter.Id,
                WorkCenterName = workCenter.Name,
                WorkCenterPath = workCenter.Path,
                Channel = workCenter.Channel,
                ChannelName = workCenter.ChannelName,
                ProgramItemId = program.Id,
                ProgramItemName = program.Name,
                ProgramItemFileName = program.FileName,
                ProgramItemSource = program.Source,
                ProgramItemModificationDate = program.ModificationDate,
                ProgramItemIsDeployed = program.Deployed.GetValueOrDefault(),
                ProgramCategory = program.Category,
                ProgramComment = program.Comment,
            })));

        return new ProgramPack
        {
            Identifier = request.PackIdentifier,
            State = ProgressState.Prepare,
            Items = items.ToArray()
        };
    }

    /// <summary>
    /// Uses the same identifier rule as Prepare, then stores the pack as pending and returns its
    /// identifier at once. The actual hand-off happens later in ProcessQueue.
    /// </summary>
    public Guid Push(UploadRequest request)
    {
        if (request.PackIdentifier == Guid.Empty || requests.ContainsKey(request.PackIdentifier) ||
            processingPacks.ContainsKey(request.PackIdentifier))
        {
            request.PackIdentifier = Guid.NewGuid();
        }

        var workCenters = BuildWorkCenterItems(request);
        var programItems = BuildProgramItems(request);

        var fileTransferOptions = new UploadPackProgress(request.PackIdentifier, workCenters, programItems,
            request.CreatedBy, request.CreatedAt, GenerateItemIdentifier);

        requests.TryAdd(request.PackIdentifier, fileTransferOptions);

        // Chaining onto the current tail keeps ProcessQueue runs sequential, so two runs never
        // move or clean packs at the same time.
        currentProcessingTask = currentProcessingTask.ContinueWith(ProcessQueue);
        return request.PackIdentifier;
    }

    /// <summary>
    /// Stop cancels a pack that is already processing. A pending pack is removed from requests
    /// instead, so ProcessQueue never queues it. An unknown identifier is ignored.
    /// </summary>
    public void Stop(Guid identifier)
    {
        if (processingPacks.TryGetValue(identifier, out var progress))
        {
            progress.Cancel();
        }
        else
        {
            requests.TryRemove(identifier, out _);
        }
    }
}
