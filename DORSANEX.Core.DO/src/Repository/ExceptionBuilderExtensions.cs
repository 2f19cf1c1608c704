/*
 * Guard helpers on IRepositoryExceptionBuilder: each evaluates the predicate once and, when it
 * returns true, throws the exception the builder makes, either the required-field one or one for
 * the given resource key.
 */
using System;

namespace DORSANEX.Core.DO.Repository
{
    public static class ExceptionBuilderExtensions
    {
        public static void ValidateRequired<TEntity>(this IRepositoryExceptionBuilder exceptionBuilder, Func<bool> throwIfFunc, string fieldTitle)
        {
            if (throwIfFunc())
            {
                throw exceptionBuilder.BuildRequired<TEntity>(fieldTitle);
            }
        }

        public static void Validate<TEntity>(this IRepositoryExceptionBuilder exceptionBuilder, Func<bool> throwIfFunc, string fieldTitle, string resourceKey)
        {
            if (throwIfFunc())
            {
                throw exceptionBuilder.Build<TEntity>(fieldTitle, resourceKey);
            }
        }
    }
}
