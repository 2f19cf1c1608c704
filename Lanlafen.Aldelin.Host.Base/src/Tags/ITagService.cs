/*
 * Provides description tags as an array of string key/value pairs.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.Base.Tags
{
	public interface ITagService
	{
		KeyValuePair<string, string>[] GetDescriptionTags();
	}
}
