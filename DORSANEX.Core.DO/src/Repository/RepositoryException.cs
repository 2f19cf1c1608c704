/*
 * Business exception for repository validation failures, carrying only a message.
 */
using DORSANEX.Core.Exceptions;

namespace DORSANEX.Core.DO.Repository
{
    public class RepositoryException : BusinessException
    {
        public RepositoryException(string message) : base(message) { }
    }
}
