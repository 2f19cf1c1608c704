/*
 * Generic contract for creating, updating and removing technologies, where the caller picks the
 * returned model type through T.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ITechnologyService
{
	T Create<T>(
		string name,
		long productVersionId,
		string description,
		Dictionary<string, object> extraFields, 
		bool fillAsSimple
		);

	void Remove(long id);

	T Update<T>(long id, string description, Dictionary<string, object> extraFields);
}
