/*
 * Before an action result runs, saves the current session's changes and then validates the
 * session. If there are any entity errors, it throws OrmValidationException, so the result is not
 * executed. With no current session, both steps are skipped.
 */
using System.Collections.Generic;
using DORSANEX.Core.DO.Exceptions;
using Microsoft.AspNetCore.Mvc.Filters;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.DORSANEX.Web
{
    public sealed class OrmValidationActionFilterAttribute : ActionFilterAttribute
    {

        public override void OnResultExecuting(ResultExecutingContext context)
        {
            Session.Current?.SaveChanges();
            IList<EntityErrorInfo> validationEntityErrors = Session.Current?.ValidateAndGetErrors();

            if (validationEntityErrors != null && validationEntityErrors.Count > 0)
                throw new OrmValidationException(validationEntityErrors);

            base.OnResultExecuting(context);
        }
    }
}
