/*
 * Defines a message template whose Name, Description, Subject and Body are kept per culture in the
 * localization entries of the Localizations set and read or written through its Current entry.
 * PreferredTransport is a single non-localized value shared by every culture.
 */
using DORSANEX.Messenger.Client.Models;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [TitleAttribute("title_messageTemplate")]
    [HierarchyRoot]
	public class MessageTemplate : ReferenceBookBase, IDPALocalizable<MessageTemplateLocalization>
	{
		[Field]
		public DORSANEXLocalizationSet<MessageTemplateLocalization> Localizations { get; private set; }

		[Title("title_name")]
		[LocalizableField]
		[NotNullOrEmptyConstraint]
		public string Name
		{
			get
			{
				return Localizations.Current.Name;
			}
			set
			{
				Localizations.Current.Name = value;
			}
		}

		/// <summary>
		/// Only Name is required; Description, Subject and Body carry no constraint and may be
		/// empty.
		/// </summary>
		[LocalizableField]
		[Title("title_description")]
		public string Description
		{
			get
			{
				return Localizations.Current.Description;
			}
			set
			{
				Localizations.Current.Description = value;
			}
		}

		[LocalizableField]
		[Title("title_subject")]
		[CanInsertTagsField]
		public string Subject
		{
			get
			{
				return Localizations.Current.Subject;
			}
			set
			{
				Localizations.Current.Subject = value;
			}
		}

		[LocalizableField]
		[Title("title_body")]
		[TextField]
		[CanInsertTagsField]
		public string Body
		{
			get
			{
				return Localizations.Current.Body;
			}
			set
			{
				Localizations.Current.Body = value;
			}
		}

		/// <summary>
		/// Stored on the template itself, so changing it affects every culture at once.
		/// </summary>
		[Field]
        [Title("title_preferredTransport")]
		public MessageTransportType PreferredTransport { get; set;}

		public override string GetDisplayText()
		{
			return Name;
		}

		public MessageTemplate()
		{
		}
	}
}
