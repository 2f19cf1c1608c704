/*
 * Contract for building repository exceptions for a field title.
 */
namespace DORSANEX.Core.DO.Repository
{
	public interface IRepositoryExceptionBuilder
	{
		RepositoryException BuildRequired<T>(string fieldTitle);

		RepositoryException Build<T>(string fieldTitle, string resourceKey);
	}
}
