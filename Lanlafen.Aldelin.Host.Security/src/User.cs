/*
 * Abstract user subject that adds personal name parts, a display name, a language, deactivation
 * and deletion flags, and links to logins, contacts and an extension. New users take the system
 * locale's language tag, so Language is never left null. IsSystemUser tells the system account
 * apart by comparing its SID with the SystemUser constant.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Validation;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.Security
{
	/// <summary>
	/// The Title attributes carry resource keys rather than display text.
	/// </summary>
	[Title("title_user")]
	public abstract class User : Subject
	{
		public const string Administrator = @"75084B6A-9B9A-46D8-9279-68ED653D8EBF";

		/// <summary>
		/// IsSystemUser compares SID with this constant.
		/// </summary>
		public const string SystemUser = @"BA79F2C8-B7A3-42BB-98FE-2D134888E5AF";

		/// <summary>
		/// Surname, Name and Patronymic are stored separately from DisplayName, and none of them
		/// updates it.
		/// </summary>
		[Field()]
		[Title("title_surname")]
		public string Surname
		{
			get
			{
				return this.GetFieldValue<string>("Surname");
			}
			set
			{
				this.SetFieldValue<string>("Surname", value);
			}
		}

		[Field()]
		[Title("title_name")]
		public string Name
		{
			get
			{
				return this.GetFieldValue<string>("Name");
			}
			set
			{
				this.SetFieldValue<string>("Name", value);
			}
		}

		[Field()]
		[Title("title_patronymic")]
		public string Patronymic
		{
			get
			{
				return this.GetFieldValue<string>("Patronymic");
			}
			set
			{
				this.SetFieldValue<string>("Patronymic", value);
			}
		}

		/// <summary>
		/// DisplayName can be delivered with SecurityMessageSender. 
		/// Field value is asynchronously obtained from DirectoryServices by SecuritySynchronizationService.
		/// </summary>
		[Field()]
		[Title("title_displayName")]
		[HistoryField()]
		[NotNullOrEmptyConstraint()]
		public override string? DisplayName
		{
			get
			{
				return this.GetFieldValue<string>("DisplayName");
			}
			set
			{
				this.SetFieldValue<string>("DisplayName", value);
			}
		}

		/// <summary>
		/// Язык пользователя
		/// </summary>
		[Field(Length = 6, Nullable = false)]
		[Title("title_language")]
		public string Language
		{
			// The field is limited to 6 characters and may not be null, so any tag longer than 6
			// does not fit.
			get
			{
				return this.GetFieldValue<string>("Language");
			}
			set
			{
				this.SetFieldValue<string>("Language", value);
			}
		}

		[Field()]
		[Title("title_deactivated")]
		public bool Deactivated
		{
			get
			{
				return this.GetFieldValue<bool>("Deactivated");
			}
			// Only this assembly can deactivate a user, and doing so keeps the record.
			internal set
			{
				this.SetFieldValue<bool>("Deactivated", value);
			}
		}

		#region Hereditary fields

		/// <summary>
		/// Deleted is inherited property. Inherited Deleted field is read-only.
		/// </summary>
		[Field()]
		public bool Deleted
		{
			get
			{
				return this.GetFieldValue<bool>("Deleted");
			}
			// Only this assembly can set Deleted, which is why it is read-only to other code.
			internal set
			{
				this.SetFieldValue<bool>("Deleted", value);
			}
		}

		/// <summary>
		/// Removing the user clears its logins' and contacts' link to it, while removing a login or
		/// contact only removes it from this set.
		/// </summary>
		[Field(), Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear, PairTo = "User")]
		protected internal EntitySet<Login> Logins
		{
			get
			{
				return this.GetFieldValue<EntitySet<Login>>("Logins");
			}
			private set
			{
				this.SetFieldValue<EntitySet<Login>>("Logins", value);
			}
		}

		/// <summary>
		/// Contacts follow the same removal rules as Logins.
		/// </summary>
		[Field(), Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear, PairTo = "User")]
		protected internal EntitySet<Contact> Contacts
		{
			get
			{
				return this.GetFieldValue<EntitySet<Contact>>("Contacts");
			}
			private set
			{
				this.SetFieldValue<EntitySet<Contact>>("Contacts", value);
			}
		}

		/// <summary>
		/// Расширения имени пользователя
		/// </summary>
		[Field]
		public UserExtension Extension
		{
			get
			{
				return this.GetFieldValue<UserExtension>("Extension");
			}
			set
			{
				this.SetFieldValue<UserExtension>("Extension", value);
			}
		}

		#endregion

		/// <summary>
		/// The comparison is ordinal and case-sensitive: an SID equal to SystemUser but written in
		/// lower case gives false.
		/// </summary>
		public bool IsSystemUser
		{
			get
			{
				return SID == User.SystemUser;
			}
		}

		protected User(string sid) : 
				base(sid)
		{
			// Setting Language here satisfies its non-null rule before the first save.
			this.Language = LocalizationManager.SystemLocaleLanguageTag;
		}
	}
}
