/*
 * Stores a file's name and a ulong Hash. The Files set pairs with MediaFile.Storage, so many media
 * files can point to one stored file.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[HierarchyRoot]
	[Index("Hash", Unique = true)]
	[EntityType]
	public class MediaFileStorage : DORSANEXDomainObject
	{
		[Field]
		public string FileName
		{
			get => GetFieldValue<string>(nameof(FileName));
			set => SetFieldValue(nameof(FileName), value);
		}

		/// <summary>
		/// Written only by the constructor; the unique index rejects a second record with the same
		/// hash.
		/// </summary>
		[Field]
		public ulong Hash
		{
			get => GetFieldValue<ulong>(nameof(Hash));
			private set => SetFieldValue(nameof(Hash), value);
		}

		[Field]
		public DORSANEXEntitySet<MediaFile> Files
		{
			get => GetFieldValue<DORSANEXEntitySet<MediaFile>>(nameof(Files));
			private set => SetFieldValue(nameof(Files), value);
		}

		public MediaFileStorage(string fileName, ulong hash)
		{
			try
			{
				FileName = fileName;
				Hash = hash;
				Initialize(typeof(MediaFileStorage));
			}
			catch (Exception exception)
			{
				InitializationError(typeof(MediaFileStorage), exception);
				throw;
			}
		}

		protected MediaFileStorage(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
