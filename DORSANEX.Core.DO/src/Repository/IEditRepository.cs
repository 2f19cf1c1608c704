/*
 * Contract for deleting by id, adding and updating entities.
 */
namespace DORSANEX.Core.DO.Repository
{
	public interface IEditRepository<TInput, TOutput> 
	{
		void Delete(long id);

		TOutput Add(TInput entity);

		TOutput Update(TInput entity);
	}
}
