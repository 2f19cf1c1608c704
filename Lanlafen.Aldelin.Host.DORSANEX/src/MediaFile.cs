/*
 * Attaches a stored file to any IMediaFileOwner with its own display name, order and view flag,
 * and points to a MediaFileStorage record that many media files can share through its Files set.
 * The unique index on Owner and FileNameOverride stops one owner from holding two files under the
 * same name. Both Owner and Storage have private setters, so they are fixed by the constructor.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[HierarchyRoot]
	[Index("Owner", "FileNameOverride", Unique = true)]
	[EntityType]
	public class MediaFile : DORSANEXDomainObject
	{
		/// <summary>
		/// One lock object for every instance; the constructor holds it while it writes Owner and
		/// Order.
		/// </summary>
		private static object syncRoot = new object();

		[Field(Nullable = false)]
		[Association(PairTo = nameof(IMediaFileOwner.MediaFiles), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
		public IMediaFileOwner Owner
		{
			get => GetFieldValue<IMediaFileOwner>(nameof(Owner));
			private set => SetFieldValue(nameof(Owner), value);
		}

		[Title("title_description")]
		[Field]
		public string Description
		{
			get => GetFieldValue<string>(nameof(Description));
			set => SetFieldValue(nameof(Description), value);
		}

		[Field]
		[Title("title_name")]
		public string FileNameOverride
		{
			get => GetFieldValue<string>(nameof(FileNameOverride));
			set => SetFieldValue(nameof(FileNameOverride), value);
		}

		[Title("title_orderNumber")]
		[Field]
		public int Order
		{
			get => GetFieldValue<int>(nameof(Order));
			set => SetFieldValue(nameof(Order), value);
		}

		[Field(Nullable = false)]
		[Association(PairTo = nameof(MediaFileStorage.Files), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
		[NotNullAttribute()]
		public MediaFileStorage Storage
		{
			get => GetFieldValue<MediaFileStorage>(nameof(Storage));
			private set => SetFieldValue(nameof(Storage), value);
		}

		[Field]
		[Title("title_isRequiredToView")]
		public bool IsRequiredToView
		{
			get => GetFieldValue<bool>(nameof(IsRequiredToView));
			set => SetFieldValue(nameof(IsRequiredToView), value);
		}

		public MediaFile(IMediaFileOwner owner, MediaFileStorage storage, int order, string fileNameOverride = null)
		{
			try
			{
				// Both arguments are checked before any field is written, so a null fails before
				// the entity is changed.
				if (owner == null) throw new ArgumentNullException("owner");
				if (storage == null) throw new ArgumentNullException("storage");
				Storage = storage;
				// With no explicit name the storage's file name is used: storage "scheme.pdf"
				// gives FileNameOverride "scheme.pdf", and that name plus the owner must be unique
				// under the index.
				FileNameOverride = fileNameOverride ?? storage.FileName;
				lock (syncRoot)
				{
					Owner = owner;
					Order = order;
				}
				Initialize(typeof(MediaFile));
			}
			catch (Exception exception)
			{
				InitializationError(typeof(MediaFile), exception);
				throw;
			}
		}

		protected MediaFile(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
