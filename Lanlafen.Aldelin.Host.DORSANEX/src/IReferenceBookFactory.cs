using DORSANEX.Core;
using DORSANEX.Core.ImportExport;
using DORSANEX.Interface.Kafka.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Exceptions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>Абстрактная фабрика-справочник</summary>
    /// <typeparam name="TResult">Результат создания строки в справочнике Производственного адаптера</typeparam>
    /// <typeparam name="TSource">Информация для заполнения строки</typeparam>
    public interface IReferenceBookFactory<TSource, TResult>
		where TResult : XmlTaskResultBase
	{
		/// <summary>
		/// Each operation returns a result object derived from XmlTaskResultBase.
		/// </summary>
		TResult Create(TSource source);

		TResult CreateOrUpdate(TSource source);

		/// <summary>
		/// The row to update is identified by its name, which may differ from the one held in
		/// source.
		/// </summary>
		TResult Update(string name, TSource source);

		/// <summary>
		/// The row to remove is identified by name.
		/// </summary>
		void Remove(string name);
	}
}
