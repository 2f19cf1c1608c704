/*
 * Holds upload sessions in a cache keyed by session id; each session is a set of UploadData
 * entries keyed by item id. AddAsync hashes and analyses new files through dataService and creates
 * or extends a session, and GetAsync returns the prepared models. RecalculateItemAsync re-analyses
 * one renamed item, RemoveAsync drops items, and SubmitAsync checks the main program rules before
 * saving each item through saveService. Add, Remove and Recalculate refresh the session's
 * LastModified, which Clean uses at the start of each AddAsync to expire stale sessions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DORSANEX.Core.DO;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ControlProgramUploadService : IControlProgramUploadService
	{
		#region Private fields
		private readonly IControlProgramUploadSaveService saveService;
		private readonly IControlProgramUploadDataService dataService;
		private readonly IControlProgramUploadCleanService cleanService;
		private readonly IControlProgramUploadCacheService cacheService;
		private const FileFormat defaultFileFormat = FileFormat.PlainText;
		#endregion

		#region .ctor
		public ControlProgramUploadService(IControlProgramUploadSaveService saveService, IControlProgramUploadDataService dataService, IControlProgramUploadCleanService cleanService, IControlProgramUploadCacheService cacheService)
		{
			this.saveService = saveService;
			this.dataService = dataService;
			this.cleanService = cleanService;
			this.cacheService = cacheService;
		}
		#endregion

		#region Implementation of IControlProgramUploadService
		public Task<ControlProgramUploadResult> GetAsync(Guid sessionId)
		{
			// An unknown session yields a completed task holding null rather than an exception.
			if (!cacheService.TryGetValue(sessionId, out var data))
			{
				return Task.FromResult<ControlProgramUploadResult>(null);
			}

			var result = new ControlProgramUploadResult
			{
				Count = data.Count,
				Items = data.Values
					.Select(t => t.OutModel)
					.ToArray()
			};
			return Task.FromResult(result);
		}

		public async Task<bool> AddAsync(Guid sessionId, List<FileModel> models)
		{
			// Expired sessions are dropped only here, so they linger until the next upload
			// arrives.
			Clean();
			var data = await PrepareDataAsync(models);
			// TryAdd fails when the session already exists. The new entries are then merged in,
			// skipping ids already present, and the session's timestamp is refreshed.
			if (cacheService.TryAdd(sessionId, data))
			{
				return true;
			}

			var session = cacheService[sessionId];
			foreach (var uploadData in data.Where(uploadData => !session.ContainsKey(uploadData.Key)))
			{
				session.Add(uploadData.Key, uploadData.Value);
			}

			session.UpdateLastModified();
			return true;
		}

		public async Task<ControlProgramUploadSubmitResult> SubmitAsync(Guid sessionId, ControlProgramUploadSubmitModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			if (!cacheService.TryGetValue(sessionId, out var data))
			{
				throw new ArgumentException($"Session with id = {sessionId} is not exist");
			}

			// With a main program id, three rules apply: at most one item may be a control
			// program, the id must be in the session, and the main program must either have been
			// saved by an earlier submit or be part of this one. Example: if the main program was
			// saved earlier as version 42, a submit of only subprograms passes.
			if (model.CommonFields.MainProgramId.HasValue)
			{
				var programCount = model.Items.Count(x => !x.IsSubprogram);
				if (programCount > 1)
				{
					throw new ValidationFailedException("Should be only one control program");
				}

				if (!data.TryGetValue(model.CommonFields.MainProgramId.Value, out var mainProgramData))
				{
					throw new ValidationFailedException("Can't find control program by MainProgramId");
				}

				if (!mainProgramData.SavedVersionId.HasValue && !model.Items.Any(x => x.Id == model.CommonFields.MainProgramId.Value))
				{
					throw new ValidationFailedException("Control program by MainProgramId is not submitted");
				}
			}

			var items = await SaveAsync(model, data, sessionId);
			return new ControlProgramUploadSubmitResult
			{
				Items = items.ToArray()
			};
		}

		/// <summary>
		/// Reports every requested id, with IsSuccess true only when the item was found and
		/// removed. An unknown session gives false for every id.
		/// </summary>
		public Task<ControlProgramUploadRemoveResult> RemoveAsync(Guid sessionId, List<Guid> itemIds)
		{
			var list = new List<ControlProgramUploadRemoveResultItem>();
			var existSession = cacheService.TryGetValue(sessionId, out var session);
			if (existSession)
			{
				session.UpdateLastModified();
			}

			foreach (var itemId in itemIds)
			{
				var sessionExistItemId = false;
				if (existSession && session.ContainsKey(itemId))
				{
					session.Remove(itemId);
					sessionExistItemId = true;
				}

				list.Add(new ControlProgramUploadRemoveResultItem
				{
					IsSuccess = sessionExistItemId,
					Id = itemId
				});
			}

			return Task.FromResult(new ControlProgramUploadRemoveResult
			{
				Items = list.ToArray()
			});
		}

		public async Task<ControlProgramUploadSameDataModelResult> RecalculateItemAsync(Guid sessionId, Guid itemId, string itemName, string itemFileName, FileFormat itemFileFormat)
		{
			var sessionExists = cacheService.TryGetValue(sessionId, out var session);
			if (sessionExists)
			{
				session.UpdateLastModified();
			}

			var result = new ControlProgramUploadSameDataModelResult();
			// A missing session or item returns an empty result object, not null.
			if (!sessionExists || !session.ContainsKey(itemId))
			{
				return result;
			}

			// The cached entry itself is changed, so the new name, file name and format persist in
			// the session and feed the re-analysis below.
			var sessionData = session[itemId];
			sessionData.Name = itemName;
			sessionData.FileName = itemFileName;
			sessionData.FileFormat = itemFileFormat;
			// Analysis runs on just this entry with the Default settings. If the reply has no
			// entry for the id, the empty result is returned.
			var dataResults = await dataService.GetDataAsync(new[]{session[itemId]}, ControlProgramUploadSameDataModelSettings.Default);
			if (dataResults.ContainsKey(itemId))
			{
				result = dataResults[itemId];
			}

			return result;
		}
		#endregion

		#region Private methods
		#region General
		/// <summary>
		/// Every file starts as PlainText format, with its name taken from the file name minus the
		/// extension.
		/// </summary>
		private async Task<UploadDataSet> PrepareDataAsync(IEnumerable<FileModel> models)
		{
			// Each file gets a fresh Guid, so repeated uploads of one file become separate items.
			// Name drops the extension, e.g. "O1234.nc" gives "O1234", and Hash is computed from
			// the program bytes.
			var uploadModels = models.Select(fm => new UploadData
			{
				Id = Guid.NewGuid(),
				Name = Path.GetFileNameWithoutExtension(fm.FileName),
				FileName = fm.FileName,
				FileFormat = FileFormat.PlainText,
				InModel = fm,
				Hash = FileHelper.CalculateHash(fm.ProgramData)
			}).ToArray();

			// All entries are analysed in one call, and each result is then looked up by item id
			// in PrepareModel, which needs an entry for every id.
			var dataResults = await dataService.GetDataAsync(uploadModels);
			foreach (var uploadModel in uploadModels)
			{
				uploadModel.OutModel = PrepareModel(uploadModel, dataResults);
			}

			return new UploadDataSet(uploadModels);
		}

		private static ControlProgramUploadResultItem PrepareModel(IControlProgramUploadModel data, IReadOnlyDictionary<Guid, ControlProgramUploadDataModel> dataResults)
		{
			var dataResult = dataResults[data.Id];
			var result = new ControlProgramUploadResultItem
			{
				Id = data.Id,
				ProgramName = data.Name,
				FileName = data.InModel.FileName,
				LastModified = data.InModel.LastModified,
				FileFormat = FileFormat.PlainText,
				ProgramText = dataResult.ProgramText,
				SameNameModel = dataResult.SameNameModel,
				SameFileNameModel = dataResult.SameFileNameModel,
				SameFileBodyModel = dataResult.SameFileBodyModel,
			};
			return result;
		}
		#endregion

		#region Clean
		private void Clean()
		{
			// cleanService decides both whether a sweep is due and which LastModified values count
			// as stale.
			if (!cleanService.NeedCheck())
			{
				return;
			}

			foreach (var sessionId in cacheService.Keys)
			{
				if (!cleanService.NeedRemove(cacheService[sessionId].LastModified))
				{
					continue;
				}

				cacheService.TryRemove(sessionId, out _);
			}
		}
		#endregion

		#region Save
		private Task<List<ControlProgramUploadSubmitResultItem>> SaveAsync(ControlProgramUploadSubmitModel model, UploadDataSet data, Guid sessionId)
		{
			var items = new List<ControlProgramUploadSubmitResultItem>();
			var hasErrors = false;
			var cpVersionIds = new List<long>();
			var spVersionIds = new List<long>();
			foreach (var item in model.Items)
			{
				// Submitted ids missing from the session are skipped and get no result entry.
				if (!data.TryGetValue(item.Id, out var uploadData))
				{
					// ReSharper disable once ContinueStatementInsteadOfReturnOrBreak
					continue;
				}

				var result = new ControlProgramUploadSubmitResultItem
				{
					Id = item.Id,
					Status = ControlProgramUploadStatus.Undefined
				};
				
				// Items saved by an earlier submit are not saved again. They report their old
				// version id but keep Status Undefined and no VersionNumber.
				if (uploadData.SavedVersionId.HasValue)
				{
					result.SavedVersionId = uploadData.SavedVersionId.Value;
				}
				else
				{
					try
					{
						var saveResult = saveService.Save(item, uploadData.InModel, model.CommonFields);
						uploadData.SavedVersionId = saveResult.VersionId;
						result.VersionNumber = saveResult.VersionNumber;
						result.Status = saveResult.Status;
					}
					catch (ValidationFailedException validationException)
					{
						//It stands because of the transaction rollback and there is no any saved version on the data.
						uploadData.SavedVersionId = default;

						// Each validation error becomes one "Field: message" line.
						var strBuilder = new StringBuilder();
						foreach (var valResult in validationException.ValidationErrors.SelectMany(v => v.Errors))
						{
							strBuilder.Append(valResult.Field.Name);
							strBuilder.Append(": ");
							strBuilder.Append(valResult.ErrorMessage);
							strBuilder.Append(Environment.NewLine);
						}

						result.Message = strBuilder.ToString();
					}
					catch (Exception exception)
					{
						//It stands because of the transaction rollback and there is no any saved version on the data.
						uploadData.SavedVersionId = default;
						result.Message = exception.Message;
					}
					finally
					{
						// Any item left without a saved version marks the whole submit as failed,
						// which keeps the session and skips linking below.
						if (!uploadData.SavedVersionId.HasValue)
						{
							hasErrors = true;
						}

						result.SavedVersionId = uploadData.SavedVersionId;
					}
				}

				if (uploadData.SavedVersionId.HasValue)
				{
					if (item.IsSubprogram)
					{
						spVersionIds.Add(uploadData.SavedVersionId.Value);
					}
					else
					{
						cpVersionIds.Add(uploadData.SavedVersionId.Value);
					}
				}

				items.Add(result);
			}

			// If everything is ok, then links will be added and current session will be removed
			if (!hasErrors)
			{
				// Linking happens only when a main program was given. Its saved version is linked
				// to every other saved version in the results; e.g. main 10 with subprograms 11
				// and 12 gives AddLinks(10, [11, 12]). After a failed submit the session stays, so
				// a retry saves only the items still lacking a version.
				if (model.CommonFields.MainProgramId.HasValue)
				{
					var cpData = data[model.CommonFields.MainProgramId.Value];
					var linkedVersionIds = items
						.Where(x => x.SavedVersionId.HasValue && x.SavedVersionId.Value != cpData.SavedVersionId.Value)
						.Select(x => x.SavedVersionId.Value)
						.ToArray();
					using (new IgnoreReadonlyScope())
					{
						saveService.AddLinks(cpData.SavedVersionId.Value, linkedVersionIds);
					}
				}

				cacheService.TryRemove(sessionId, out _);
			}

			// All the work above is synchronous; the list is returned in an already completed
			// task.
			return Task.FromResult(items);
		}
		#endregion
		#endregion
	}
}
