/*
 * Stores an uploaded file as a new version of a subprogram or control program, finding the program
 * by exact name or creating it. Save picks the branch from item.IsSubprogram and runs it through
 * the session executor under the current user's SID. Each branch fills program fields from the
 * item or, failing that, from the common fields. It then adds a version holding the file bytes,
 * optionally makes that version the only active one, and returns its id, number and a
 * created-or-updated status. AddLinks is a separate step that ties a control program version to
 * the subprograms behind given subprogram versions.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Security;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ControlProgramUploadSaveService : IControlProgramUploadSaveService
	{
		private readonly ICurrentUserProvider userProvider;
		private readonly ICommonSessionExecutor sessionExecutor;
		private readonly IControlProgramService controlProgramService;

		#region .ctor
		public ControlProgramUploadSaveService(ICurrentUserProvider userProvider, ICommonSessionExecutor sessionExecutor, IControlProgramService controlProgramService)
		{
			this.userProvider = userProvider;
			this.sessionExecutor = sessionExecutor;
			this.controlProgramService = controlProgramService;
		}
		#endregion

		#region Implementation of IControlProgramUploadSaveService

		public ControlProgramSaveResult Save(ControlProgramUploadSubmitItem item, FileModel fileModel, ControlProgramUploadSubmitCommonFields commonFields)
		{
			// Execute takes an Action, so the lambda captures the branch result and it is read
			// after Execute returns. If the action never runs, null is returned.
			ControlProgramSaveResult result = null;
			RunInSeparateTransactions(() => { result = item.IsSubprogram ? SaveSubprogram(item, commonFields, fileModel) : SaveControlProgram(item, commonFields, fileModel); });
			return result;
		}

		/// <summary>
		/// Loads the control program version once. For each subprogram version id, it links that
		/// version's Subprogram rather than the version itself. An empty array creates no links.
		/// </summary>
		public void AddLinks(long cpVersionId, long[] spVersionIds)
		{
			var cpVersion = GeEntityById<VersionOfControlProgram>(cpVersionId);
			foreach (var spVersionId in spVersionIds)
			{
				// The link object is not stored here; any effect of creating it comes from its
				// constructor.
				var spVersion = GeEntityById<SubprogramVersion>(spVersionId);
				// ReSharper disable once ObjectCreationAsStatement
				new SubprogramToControlProgramVersionLink(cpVersion, spVersion.Subprogram);
			}
		}
		#endregion

		#region Private methods
		#region Transactions
		/// <summary>
		/// Fetches the SID on every call and hands the whole save delegate to a single Execute
		/// call, so each Save maps to one execution.
		/// </summary>
		private void RunInSeparateTransactions(Action action)
		{
			var currentUserSid = userProvider.GetCurrentUserSid();
			sessionExecutor.Execute(currentUserSid, action);
		}
		#endregion

		#region Subprogram
		private ControlProgramSaveResult SaveSubprogram(ControlProgramUploadSubmitItem item,
			ControlProgramUploadSubmitCommonFields commonFields, FileModel fileModel)
		{
			// created is true only when no subprogram with this exact name exists; it selects the
			// status reported below.
			var subprogram = GetOrCreateSubprogram(item.Name, out var created);
			UpdateSubprogram(subprogram, item, commonFields);
			var version = AddSubprogramVersion(subprogram, item, commonFields, fileModel);

			// With activation requested, every currently Active version is set NotActive first and
			// the new version is set Active last. The new version therefore ends up the only
			// active one, even if Versions already contains it. Example: version 1 Active plus new
			// version 3 gives 1 NotActive and 3 Active. Without the flag, existing statuses are
			// untouched.
			if (commonFields.NeedActivateVersions)
			{
				var activeVersions = subprogram.Versions
					.Where(x => x.VersionStatus == Status.Active)
					.ToArray();
				if (activeVersions.Any())
				{
					foreach (var activeVersion in activeVersions)
					{
						activeVersion.SetVersionStatus(Status.NotActive);
					}
				}

				version.SetVersionStatus(Status.Active);
			}

			var status = created ? ControlProgramUploadStatus.SubprogramCreated : ControlProgramUploadStatus.SubprogramUpdatedAndVersionAdded;
			return new ControlProgramSaveResult
			{
				VersionId = version.Id,
				VersionNumber = version.VersionNumber,
				Status = status
			};
		}

		/// <summary>
		/// Names are matched exactly, and SingleOrDefault expects at most one subprogram per name.
		/// A new entry gets only its Name here; the remaining fields come from UpdateSubprogram.
		/// </summary>
		private ReferenceBookOfSubprograms GetOrCreateSubprogram(string name, out bool created)
		{
			created = false;
			var result = Query.All<ReferenceBookOfSubprograms>()
				.SingleOrDefault(item => item.Name == name);
			if (result != null)
			{
				return result;
			}

			result = new ReferenceBookOfSubprograms { Name = name };
			created = true;
			return result;
		}

		private void UpdateSubprogram(ReferenceBookOfSubprograms subprogram,
			ControlProgramUploadSubmitItem item,
			ControlProgramUploadSubmitCommonFields commonFields)
		{
			// Each field changes only when HasValue finds a value. The item's value wins over the
			// common one, and when both are empty the existing field is kept.
			if (SaveServiceExtensions.HasValue(commonFields.Category, item.Category, out var category))
			{
				LocalizationManager.ExecuteForSupportedLanguages(() => subprogram.Category = category);
			}

			if (SaveServiceExtensions.HasValue(commonFields.ProgramTypeId, item.ProgramTypeId, out var programTypeId))
			{
				subprogram.ProgramType = GeEntityById<ReferenceBookOfControlProgramType>(programTypeId);
			}

			if (SaveServiceExtensions.HasValue(commonFields.ProcessingTypeId, item.ProcessingTypeId, out var processingTypeId))
			{
				subprogram.ProcessingType = GeEntityById<ReferenceBookOfControlProgramProcessingType>(processingTypeId);
			}

			// Unlike the fields above, Comment is always overwritten, so an empty item comment
			// clears an existing one.
			subprogram.Comment = item.Comment;
		}

		private SubprogramVersion AddSubprogramVersion(ReferenceBookOfSubprograms subprogram,
			ControlProgramUploadSubmitItem item,
			ControlProgramUploadSubmitCommonFields commonFields,
			FileModel fileModel)
		{
			// The File wraps the uploaded bytes under the item's file name. FileFormat is assigned
			// only when the item or common fields carry one; otherwise the entity's own default
			// stays.
			var version = new SubprogramVersion(subprogram)
			{
				FileName = item.FileName,
				File = new File(item.FileName, fileModel.ProgramData),
				VersionDescription = item.VersionDescription
			};

			if (SaveServiceExtensions.HasValue(commonFields.FileFormat, item.FileFormat, out var fileFormat))
			{
				version.FileFormat = fileFormat;
			}

			return version;
		}
		#endregion

		#region ControlProgram
		private ControlProgramSaveResult SaveControlProgram(ControlProgramUploadSubmitItem item,
			ControlProgramUploadSubmitCommonFields commonFields, FileModel fileModel)
		{
			var controlProgram = GetOrCreateControlProgram(item.Name, out var created);
			UpdateControlProgram(controlProgram, item, commonFields);
			var version = AddControlProgramVersion(controlProgram, item, commonFields, fileModel);

			if (commonFields.NeedActivateVersions)
			{
				var activeVersions = controlProgram.Versions.Where(x => x.VersionStatus == Status.Active)
					.ToArray();
				if (activeVersions.Any())
				{
					foreach (var activeVersion in activeVersions)
					{
						activeVersion.SetVersionStatus(Status.NotActive);
					}
				}

				version.SetVersionStatus(Status.Active);
			}

			var status = created ? ControlProgramUploadStatus.ControlProgramCreated : ControlProgramUploadStatus.ControlProgramUpdatedAndVersionAdded;
			return new ControlProgramSaveResult
			{
				VersionId = version.Id,
				VersionNumber = version.VersionNumber,
				Status = status
			};
		}

		private ReferenceBookOfControlPrograms GetOrCreateControlProgram(string name, out bool created)
		{
			created = false;
			var result = Query.All<ReferenceBookOfControlPrograms>()
				.SingleOrDefault(item => item.Name == name);
			if (result != null)
			{
				return result;
			}

			result = new ReferenceBookOfControlPrograms { Name = name };
			created = true;
			return result;
		}

		private void UpdateControlProgram(ReferenceBookOfControlPrograms controlProgram,
			ControlProgramUploadSubmitItem item,
			ControlProgramUploadSubmitCommonFields commonFields)
		{
			// A non-empty id list on the item replaces the common list entirely rather than
			// merging with it. The linking itself is delegated to controlProgramService using the
			// program's Id.
			if (SaveServiceExtensions.HasValue(commonFields.WorkCenterIds, item.WorkCenterIds, out var equipmentIds))
			{
				controlProgramService.LinkToWorkCenters(controlProgram.Id, equipmentIds);
			}

			if (SaveServiceExtensions.HasValue(commonFields.WorkCenterGroupIds, item.WorkCenterGroupIds, out var equipmentGroupIds))
			{
				controlProgramService.LinkToWorkCenterGroups(controlProgram.Id, equipmentGroupIds);
			}

			if (SaveServiceExtensions.HasValue(commonFields.Category, item.Category, out var category))
			{
				LocalizationManager.ExecuteForSupportedLanguages(() => controlProgram.Category = category);
			}

			if (SaveServiceExtensions.HasValue(commonFields.Channel, item.Channel, out var channel))
			{
				controlProgram.Channel = channel;
			}

			if (SaveServiceExtensions.HasValue(commonFields.ProgramTypeId, item.ProgramTypeId, out var programTypeId))
			{
				controlProgram.ProgramType = GeEntityById<ReferenceBookOfControlProgramType>(programTypeId);
			}

			if (SaveServiceExtensions.HasValue(commonFields.ProcessingTypeId, item.ProcessingTypeId, out var processingTypeId))
			{
				controlProgram.ProcessingType = GeEntityById<ReferenceBookOfControlProgramProcessingType>(processingTypeId);
			}

			if (SaveServiceExtensions.HasValue(commonFields.DepartmentId, item.DepartmentId, out var departmentId))
			{
				controlProgram.Department = GeEntityById<DORSANEXDepartment>(departmentId);
			}
			controlProgram.Comment = item.Comment;
		}

		private VersionOfControlProgram AddControlProgramVersion(ReferenceBookOfControlPrograms controlProgram,
			ControlProgramUploadSubmitItem item,
			ControlProgramUploadSubmitCommonFields commonFields,
			FileModel fileModel)
		{
			// Unlike subprogram versions, control program versions also record the file's
			// LastModified as FileModificationDate.
			var version = new VersionOfControlProgram(controlProgram)
			{
				FileName = item.FileName,
				FileModificationDate = fileModel.LastModified,
				File = new File(item.FileName, fileModel.ProgramData),
				VersionDescription = item.VersionDescription
			};
			if (SaveServiceExtensions.HasValue(commonFields.FileFormat, item.FileFormat, out var fileFormat))
			{
				version.FileFormat = fileFormat;
			}

			return version;
		}
		#endregion

		#region Common
		/// <summary>
		/// Builds a key for type T and the id in Domain.Current, then loads that single entity.
		/// Every reference lookup by id in this class goes through here.
		/// </summary>
		private T GeEntityById<T>(long id) where T : class, IEntity
		{
			var key = Key.Create<T>(Domain.Current, id);
			return Query.Single<T>(key);
		}
		#endregion
		#endregion
	}
}
